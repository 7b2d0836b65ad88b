// Stand-in for the recording server's driver framework: what a driver tells the host about itself.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    public class ProductDefinition
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class DriverInfo
    {
        public DriverInfo(Guid id, string name, string manufacturer, string version, ICollection<ProductDefinition> supportedProducts)
        {
            Id = id;
            Name = name;
            Manufacturer = manufacturer;
            Version = version;
            SupportedProducts = supportedProducts;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Manufacturer { get; private set; }
        public string Version { get; private set; }
        public ICollection<ProductDefinition> SupportedProducts { get; private set; }
    }

    public class ProductInformation
    {
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string MacAddress { get; set; }
        public string FirmwareVersion { get; set; }
        public string Firmware { get; set; }
        public string HardwareName { get; set; }
        public string SerialNumber { get; set; }
    }

    public interface ISetupField
    {
    }

    public class EventDefinition
    {
    }

    public abstract class DeviceDefinitionBase
    {
        public string DisplayName { get; set; }
        public string DeviceId { get; set; }
    }

    public class OutputDeviceDefinition : DeviceDefinitionBase
    {
        public bool SupportSetState { get; set; }
        public bool SupportTrigger { get; set; }
    }

    public class InputDeviceDefinition : DeviceDefinitionBase
    {
    }

    public static class EventId
    {
        public static readonly Guid InputActivated = new Guid("5f3c7d0e-2b8a-4c61-9e4f-1a7b3c9d2e01");
        public static readonly Guid InputDeactivated = new Guid("5f3c7d0e-2b8a-4c61-9e4f-1a7b3c9d2e02");
        public static readonly Guid OutputActivated = new Guid("5f3c7d0e-2b8a-4c61-9e4f-1a7b3c9d2e03");
        public static readonly Guid OutputDeactivated = new Guid("5f3c7d0e-2b8a-4c61-9e4f-1a7b3c9d2e04");
    }
}
