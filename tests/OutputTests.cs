/*
 * Tests the driver's OutputManager on a connected container: switching an output on and off, timed
 * pulses, and refusing an input id. Each change is checked three ways: the gateway's listing, the
 * event the driver raises through TestGateway's queue, and the driver's own IsActivated.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Exceptions;
using Xunit;

namespace IPADriver.Tests
{
    public class OutputTests
    {
        private readonly TestGateway _gateway = new TestGateway();

        [Fact]
        public void ActivateAndDeactivateSwitchTheOutputAndRecordIt()
        {
            var outputs = _gateway.Connect().OutputManager;
            var output1 = Constants.Output1Id.ToString();

            outputs.ActivateOutput(output1);
            Assert.Equal("true", _gateway.Listing()["output1"]);
            // The driver raises OutputActivated itself, with the output's device id, when it
            // switches the output.
            Assert.Equal((output1, EventId.OutputActivated), _gateway.NextEvent());
            Assert.True(outputs.IsActivated(output1));
            // An output never switched reads false, not null, from the bool? result.
            Assert.False(outputs.IsActivated(Constants.Output2Id.ToString()));

            outputs.DeactivateOutput(output1);
            Assert.Equal("false", _gateway.Listing()["output1"]);
            Assert.Equal((output1, EventId.OutputDeactivated), _gateway.NextEvent());
            Assert.False(outputs.IsActivated(output1));
        }

        [Fact]
        public void TriggerSwitchesTheOutputOnAtOnceAndOffAfterTheDuration()
        {
            var container = _gateway.Connect();
            var outputs = container.OutputManager;
            var output2 = Constants.Output2Id.ToString();

            // The listing is read at once, so this test needs the output switched on before
            // TriggerOutput returns. The switch-off must then arrive within NextEvent's
            // five-second wait.
            outputs.TriggerOutput(output2, 300);
            Assert.Equal("true", _gateway.Listing()["output2"]);
            Assert.Equal((output2, EventId.OutputActivated), _gateway.NextEvent());

            Assert.Equal((output2, EventId.OutputDeactivated), _gateway.NextEvent());
            Assert.Equal("false", _gateway.Listing()["output2"]);
            Assert.False(outputs.IsActivated(output2));

            // The host reconnects with a wrong password while a pulse runs: the gateway refuses the
            // switch-off, so the output stays on, and the driver goes on.
            outputs.TriggerOutput(output2, 300);
            Assert.Equal((output2, EventId.OutputActivated), _gateway.NextEvent());
            // The pulse of 300 ms is still running when the connection is replaced by one with a
            // wrong password.
            container.ConnectionManager.Close();
            container.ConnectionManager.Connect(_gateway.HardwareUri, TestGateway.User, TestGateway.Secure("wrong"), new List<HardwareSetting>());
            // Waiting one second, well past 300 ms, shows that no OutputDeactivated is raised once
            // the switch-off is refused.
            Assert.False(_gateway.Events.TryTake(out _, 1000), "an event came");
            Assert.Equal("true", _gateway.Listing()["output2"]);
            // The driver's record still says on, which matches the gateway.
            Assert.True(outputs.IsActivated(output2));
        }

        [Fact]
        public void AnInputIsNoOutput()
        {
            var outputs = _gateway.Connect().OutputManager;
            var input1 = Constants.Input1Id.ToString();

            // An input id passed as an output throws MIPDriverException for Activate and Trigger;
            // for IsActivated the test accepts any exception.
            Assert.Throws<MIPDriverException>(() => outputs.ActivateOutput(input1));
            Assert.Throws<MIPDriverException>(() => outputs.TriggerOutput(input1, 300));
            Assert.ThrowsAny<Exception>(() => outputs.IsActivated(input1));
        }
    }
}
