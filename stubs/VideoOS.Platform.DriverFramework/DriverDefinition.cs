// Stand-in for the recording server's driver framework: the driver's definition and its per-hardware container.
using System;
using System.Collections.Generic;
using System.Security;
using VideoOS.Platform.DriverFramework.Base;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Managers;

namespace VideoOS.Platform.DriverFramework
{
    public abstract class DriverDefinition
    {
        private DriverInfo _driverInfo;

        public DriverInfo DriverInfo
        {
            get { return _driverInfo ?? (_driverInfo = CreateDriverInfo()); }
        }

        /// <summary>
        /// The host's part when hardware is added: makes its container and connects it.
        /// </summary>
        public Container AddHardware(Uri uri, string userName, SecureString password)
        {
            var hardwareSettings = new List<HardwareSetting>();
            var container = CreateContainer(uri, userName, password, hardwareSettings);
            container.ConnectionManager.Connect(uri, userName, password, hardwareSettings);
            return container;
        }

        protected abstract Container CreateContainer(Uri uri, string userName, SecureString password,
            ICollection<HardwareSetting> hardwareSettings);

        protected abstract DriverInfo CreateDriverInfo();
    }

    public abstract class Container
    {
        protected Container(DriverDefinition definition)
        {
            Definition = definition;
            EventManager = new EventManager();
        }

        public DriverDefinition Definition { get; private set; }
        public ConnectionManager ConnectionManager { get; protected set; }
        public OutputManager OutputManager { get; protected set; }
        public ConfigurationManager ConfigurationManager { get; protected set; }
        public EventManager EventManager { get; private set; }
    }
}
