using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.DriverFramework;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Exceptions;
using VideoOS.Platform.DriverFramework.Managers;



namespace IPADriver
{
    /// <summary>
    /// Supplies the Management Client with product details and a fixed list of three outputs and
    /// six inputs. Hardware settings, setup fields and hardware events are all empty.
    /// </summary>
    public class IPADriverConfigurationManager : ConfigurationManager
    {
        /// <summary>
        /// Firmware details are reported as these fixed values and are not read from the unit.
        /// </summary>
        private const string _firmware = "IPAnything Firmware";
        private const string _firmwareVersion = "2.29";
        private const string _hardwareName = "IPAnything";

        private IPADriverContainer Container
        {
            get { return base.Container as IPADriverContainer; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IPADriverConfigurationManager(IPADriverContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Builds the hardware information for this driver. The hardware information is 
        /// shown in the Management Client for users to see. Can also be shown for operators.
        /// Mandatory to implement.
        /// </summary>
        /// <returns>The hardware information</returns>
        protected override ProductInformation FetchProductInformation()
        {
            // pair device to check connection and verify credentials
            if (!Container.ConnectionManager.IsConnected)
                throw new ConnectionLostException("Connection not established");

            // Pairing doubles as the credential and reachability check. Any failure is rethrown as
            // ConnectionLostException so the framework treats it as a lost connection, and the
            // original exception detail is dropped.
            try
            {
                Container.ConnectionManager.PairDevice();
            }
            catch (Exception)
            {
                throw new ConnectionLostException("Pairing failed");
            }

            // get product id

            var driverInfo = Container.Definition.DriverInfo;
            // The driver declares a single product, so the first entry is the one reported.
            var product = driverInfo.SupportedProducts.FirstOrDefault();
            // Mac turns the dashes in the MAC from the host name into colons and upper-cases it,
            // so "aa-bb-cc" gives "AA:BB:CC".
            var macAddress = Container.ConnectionManager.Mac;

            // The MAC also serves as the serial number.
            return new ProductInformation
            {
                ProductId = product.Id,
                ProductName = product.Name,
                ProductVersion = driverInfo.Version,
                MacAddress = macAddress,
                FirmwareVersion = _firmwareVersion,
                Firmware = _firmware,
                HardwareName = _hardwareName,
                SerialNumber = macAddress
            };
        }

        /// <summary>
        /// Build hardware settings. These settings are visible in the Management Client for users to 
        /// see and modify. Some key values such as Username and Password relates to the connection 
        /// to the hardware.
        /// Mandatory to implement.
        /// </summary>
        /// <returns>The hardware settings</returns>
        protected override IDictionary<string, string> BuildHardwareSettings()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Build fields. These fields are setup options which can be executed on the hardware. Fields 
        /// are only exposed in the Management Client.
        /// Mandatory to implement.
        /// </summary>
        /// <returns>An array of ISetupField</returns>
        protected override ICollection<ISetupField> BuildFields()
        {
            return new List<ISetupField>();
        }

        /// <summary>
        /// Build hardware event definitions. Events defined for hardware are visible in the 
        /// Management Client to be configured. 
        /// Mandatory to implement.
        /// </summary>
        /// <returns>An array of EventDefinition</returns>
        protected override ICollection<EventDefinition> BuildHardwareEvents()
        {
            return new List<EventDefinition>();
        }

        /// <summary>
        /// Build list of devices. 
        /// Mandatory to implement.
        /// </summary>
        /// <returns>List of devices</returns>
        protected override ICollection<DeviceDefinitionBase> BuildDevices()
        {
            // Device ids are the Guid constants as strings. The output manager parses them back to
            // Guid to compare them, so these ids must stay in step with its checks.
            var ret = new List<DeviceDefinitionBase>();
            ret.Add(new OutputDeviceDefinition()
            {
                DisplayName = "Digital output 1",
                DeviceId = Constants.Output1Id.ToString(),
                SupportSetState = true,
                SupportTrigger = true
            });
            ret.Add(new OutputDeviceDefinition()
            {
                DisplayName = "Digital output 2",
                DeviceId = Constants.Output2Id.ToString(),
                SupportSetState = true,
                SupportTrigger = true
            });
            ret.Add(new OutputDeviceDefinition()
            {
                DisplayName = "Digital output 3",
                DeviceId = Constants.Output3Id.ToString(),
                SupportSetState = true,
                SupportTrigger = true
            });
            // Inputs have no set-state or trigger support. Their events come from the input
            // poller.
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Tamper",
                DeviceId = Constants.TamperInput.ToString()
            });
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Temperature",
                DeviceId = Constants.TemperatureInput.ToString()
            });
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Digital input 1",
                DeviceId = Constants.Input1Id.ToString()
            });
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Digital input 2",
                DeviceId = Constants.Input2Id.ToString()
            });
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Digital input 3",
                DeviceId = Constants.Input3Id.ToString()
            });
            ret.Add(new InputDeviceDefinition()
            {
                DisplayName = "Digital input 4",
                DeviceId = Constants.Input4Id.ToString()
            });
            return ret;
        }

        /// <summary>
        /// Build device event definitions. Events defined for devices are visible in the
        /// Management Client to be configured.
        /// </summary>
        /// <returns>List of event definitions</returns>
        static private ICollection<EventDefinition> BuildDeviceEvents()
        {
            return new List<EventDefinition>();
        }
    }
}
