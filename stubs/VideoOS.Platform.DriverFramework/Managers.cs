// Stand-in for the recording server's driver framework: the managers that a driver implements.
using System;
using System.Collections.Generic;
using System.Security;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public abstract class ConnectionManager
    {
        protected ConnectionManager(Container container)
        {
            Container = container;
        }

        protected Container Container { get; private set; }

        public abstract void Connect(Uri uri, string userName, SecureString password, ICollection<HardwareSetting> hardwareSettings);

        public abstract void Close();

        public abstract bool IsConnected { get; }
    }

    public abstract class ConfigurationManager
    {
        protected ConfigurationManager(Container container)
        {
            Container = container;
        }

        protected Container Container { get; private set; }

        public ProductInformation GetProductInformation()
        {
            return FetchProductInformation();
        }

        public ICollection<DeviceDefinitionBase> GetDevices()
        {
            return BuildDevices();
        }

        protected abstract ProductInformation FetchProductInformation();

        protected abstract IDictionary<string, string> BuildHardwareSettings();

        protected abstract ICollection<ISetupField> BuildFields();

        protected abstract ICollection<EventDefinition> BuildHardwareEvents();

        protected abstract ICollection<DeviceDefinitionBase> BuildDevices();
    }

    public abstract class OutputManager
    {
        protected OutputManager(Container container)
        {
            Container = container;
        }

        protected Container Container { get; private set; }

        public abstract bool? IsActivated(string deviceId);

        public abstract void TriggerOutput(string deviceId, int durationMs);

        public abstract void ActivateOutput(string deviceId);

        public abstract void DeactivateOutput(string deviceId);
    }
}
