// Stand-in for the recording server's driver framework: the hardware's settings.
namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public class HardwareSetting
    {
    }
}
