/*
 * Tests the driver from definition to events against IPGateway.Gateway on loopback. Each test
 * connects hardware through TestGateway the way the host does, then checks what the host would
 * see: DriverInfo, the device list, product information and its pairing side effect, a refused
 * password, reconnecting after Close, and input changes arriving as events. Events are read from
 * TestGateway's queue, which its Connect fills from the container's EventManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Exceptions;
using Xunit;

namespace IPADriver.Tests
{
    public class DriverTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own gateway on
        /// its own free port.
        /// </summary>
        private readonly TestGateway _gateway = new TestGateway();

        [Fact]
        public void DriverInfoDescribesTheDriverAndItsOneProduct()
        {
            var info = new IPADriverDriverDefinition().DriverInfo;

            Assert.Equal(Constants.DriverId, info.Id);
            Assert.Equal(("IPA", "EVSATO", "1.0"), (info.Name, info.Manufacturer, info.Version));
            Assert.Same(Constants.Product1, info.SupportedProducts.Single());
        }

        [Fact]
        public void DevicesAreThreeOutputsAndSixInputs()
        {
            var devices = _gateway.Connect().ConfigurationManager.GetDevices();

            var outputs = devices.OfType<OutputDeviceDefinition>().ToList();
            // Assert.Equal compares sequences element by element, so the outputs must come in the
            // order 1, 2, 3.
            Assert.Equal(new[] { Constants.Output1Id, Constants.Output2Id, Constants.Output3Id }, outputs.Select(output => new Guid(output.DeviceId)));
            Assert.All(outputs, output => Assert.True(output.SupportSetState && output.SupportTrigger));
            // Inputs are expected with tamper and temperature ahead of inputs 1 to 4, in this
            // exact order.
            var inputs = new[] { Constants.TamperInput, Constants.TemperatureInput, Constants.Input1Id, Constants.Input2Id, Constants.Input3Id, Constants.Input4Id };
            Assert.Equal(inputs, devices.OfType<InputDeviceDefinition>().Select(input => new Guid(input.DeviceId)));
        }

        [Fact]
        public void ProductInformationPairsTheUnitAndReportsIt()
        {
            var product = _gateway.Connect().ConfigurationManager.GetProductInformation();

            // Listing reads the gateway's own state, so this proves that fetching product
            // information paired the unit.
            Assert.Equal("true", _gateway.Listing()["paired"]);
            Assert.Equal((Constants.Product1.Id, Constants.Product1.Name, "1.0"), (product.ProductId, product.ProductName, product.ProductVersion));
            // The MAC comes back colon-separated, although HardwareUri carries it with hyphens.
            Assert.Equal("AA:BB:CC:DD:EE:01", product.MacAddress);
            Assert.Equal(product.MacAddress, product.SerialNumber);
            Assert.Equal(("IPAnything Firmware", "2.29", "IPAnything"), (product.Firmware, product.FirmwareVersion, product.HardwareName));
        }

        [Fact]
        public void WrongPasswordLeavesTheHardwareNotConnected()
        {
            // A wrong password does not make AddHardware throw: the container comes back
            // unconnected, and later calls throw ConnectionLostException instead.
            var container = _gateway.Connect("wrong");

            Assert.False(container.ConnectionManager.IsConnected);
            Assert.Throws<ConnectionLostException>(() => container.ConfigurationManager.GetProductInformation());
        }

        [Fact]
        public void CloseEndsTheConnectionAndConnectSetsItUpAgain()
        {
            var container = _gateway.Connect();

            container.ConnectionManager.Close();
            Assert.Throws<ConnectionLostException>(() => container.ConfigurationManager.GetProductInformation());

            // The same container accepts Connect again after Close, given a fresh settings list.
            container.ConnectionManager.Connect(_gateway.HardwareUri, TestGateway.User, TestGateway.Secure(TestGateway.Password), new List<HardwareSetting>());
            Assert.Equal("AA:BB:CC:DD:EE:01", container.ConfigurationManager.GetProductInformation().MacAddress);
        }

        [Fact]
        public void InputChangesReachTheHostAsInputEvents()
        {
            _gateway.Connect();

            // The poller opens its pullpoint on its own thread: changes sent before that are lost.
            for (var tries = 0; tries < 10 && _gateway.Events.Count == 0; tries++)
            {
                // The loop makes up to 10 posts 500 ms apart, which gives the poller about five
                // seconds, and stops once any event has arrived. Posts sent after the pullpoint
                // opened can each still produce an activated event.
                _gateway.PostInput("2", true);
                System.Threading.Thread.Sleep(500);
            }

            var activated = (Constants.Input2Id.ToString(), EventId.InputActivated);
            Assert.Equal(activated, _gateway.NextEvent());
            _gateway.PostInput("2", false);
            var next = _gateway.NextEvent();
            // Each extra post that reached the pullpoint queued another activated event ahead of
            // the deactivation, so those are drained first.
            while (next == activated)
                next = _gateway.NextEvent(); // a try that came after the first event
            Assert.Equal((Constants.Input2Id.ToString(), EventId.InputDeactivated), next);
        }
    }
}
