/*
 * Tests IPGatewayClient on its own against IPGateway.Gateway, with no driver involved. The tests
 * cover listing units, checking credentials, pairing, switching an output and reading input
 * changes from a pullpoint. Results are checked through Listing, which reads the gateway's device
 * list, so each refused call can be shown to have changed nothing.
 */
using System.Linq;
using System.Net.Http;
using Xunit;

namespace IPADriver.Tests
{
    public class IPGatewayClientTests
    {
        private readonly TestGateway _gateway = new TestGateway();

        [Fact]
        public void GetDevicesListsEachUnit()
        {
            var units = _gateway.Client.GetDevices();

            // Both units that TestGateway gives the gateway are listed, here in the order it names
            // them.
            Assert.Equal(new[] { TestGateway.Mac, "AA-BB-CC-DD-EE-02" }, units.Select(unit => unit["mac"]));
            // Output states come back as the strings "true" and "false", not as booleans.
            Assert.Equal("false", units[0]["output1"]);
        }

        [Fact]
        public void VerifyCredentialsAnswersWhetherTheyMatch()
        {
            Assert.True(_gateway.Client.VerifyCredentials(TestGateway.Mac, TestGateway.User, TestGateway.Password));
            Assert.False(_gateway.Client.VerifyCredentials(TestGateway.Mac, TestGateway.User, "wrong"));
        }

        [Fact]
        public void PairDeviceThrowsWhenTheGatewayRefuses()
        {
            // The gateway answers wrong credentials with 401, which the client surfaces as
            // HttpRequestException, and the unit stays unpaired.
            Assert.Throws<HttpRequestException>(() => _gateway.Client.PairDevice(TestGateway.Mac, TestGateway.User, "wrong"));
            Assert.Equal("false", _gateway.Listing()["paired"]);

            _gateway.Client.PairDevice(TestGateway.Mac, TestGateway.User, TestGateway.Password);

            Assert.Equal("true", _gateway.Listing()["paired"]);
        }

        [Fact]
        public void SetOutputStateSwitchesThatOutput()
        {
            Assert.Throws<HttpRequestException>(() => _gateway.Client.SetOutputState(TestGateway.Mac, "3", true, TestGateway.User, "wrong"));
            Assert.Equal("false", _gateway.Listing()["output3"]);

            _gateway.Client.SetOutputState(TestGateway.Mac, "3", true, TestGateway.User, TestGateway.Password);

            // Only output 3 changes; output 1 keeps its starting false.
            Assert.Equal("true", _gateway.Listing()["output3"]);
            Assert.Equal("false", _gateway.Listing()["output1"]);
        }

        [Fact]
        public void GetEventReadsAnInputChangeFromThePullpoint()
        {
            var pullpointId = _gateway.Client.CreatePullpoint(TestGateway.Mac);
            // The pullpoint must exist before the post, because the gateway queues an input change
            // only on pullpoints already registered for that unit.
            _gateway.PostInput("tamper", true);

            var message = _gateway.Client.GetEvent(pullpointId);

            Assert.Equal("tamper", message["input"]);
            // The state comes back as a boolean true, unlike the listing's strings.
            Assert.Equal(true, message["state"]);
            // The queue is empty now, so the gateway waits up to one second and answers an empty
            // object, which comes back as an empty dictionary.
            Assert.Empty(_gateway.Client.GetEvent(pullpointId));
        }
    }
}
