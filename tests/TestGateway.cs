/*
 * Starts IPGateway.Gateway on a free loopback port with two units and gives tests a client for it.
 * Connect adds the first unit's hardware as the host does and queues each event the container
 * raises into Events; NextEvent takes from that queue with a time limit. PostInput and Listing go
 * to the gateway directly, one acting as the unit's input wire and the other reading the unit's
 * state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security;
using System.Text;
using DalteRel;
using Xunit;

namespace IPADriver.Tests
{
    /// <summary>
    /// Starts the gateway stand-in on a free loopback port and joins the driver to it as the host does.
    /// </summary>
    public class TestGateway
    {
        public const string User = "admin";
        public const string Password = "secret";
        public const string Mac = "AA-BB-CC-DD-EE-01";

        public readonly int Port;
        public readonly IPGatewayClient Client;
        public readonly BlockingCollection<(string DeviceId, Guid EventId)> Events = new BlockingCollection<(string, Guid)>();

        public TestGateway()
        {
            // Binding port 0 makes the operating system assign a free port; the probe is stopped
            // so that the gateway's HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The gateway's threads are background threads, so it needs no shutdown when the test
            // run ends.
            new IPGateway.Gateway(Port, User, Password, new[] { Mac, "AA-BB-CC-DD-EE-02" }).Start();
            Client = new IPGatewayClient("127.0.0.1", Port, new HttpClient());
        }

        public Uri HardwareUri
        {
            get { return new Uri("http://127.0.0.1-" + Mac + ":" + Port + "/"); }
        }

        public static SecureString Secure(string password)
        {
            // A NetworkCredential with an empty user name converts the plain string to a
            // SecureString.
            return new NetworkCredential("", password).SecurePassword;
        }

        public IPADriverContainer Connect(string password = Password)
        {
            // AddHardware returns the base Container, so the cast gives tests the driver's own
            // type.
            var container = (IPADriverContainer)new IPADriverDriverDefinition().AddHardware(HardwareUri, User, Secure(password));
            // The handler is attached after AddHardware returns, so any event raised while
            // connecting is not queued.
            container.EventManager.EventRaised += (deviceId, eventId) => Events.Add((deviceId, eventId));
            return container;
        }

        public (string, Guid) NextEvent()
        {
            // Waits at most five seconds and then fails the test with a message instead of
            // blocking.
            Assert.True(Events.TryTake(out var next, 5000), "no event came");
            return next;
        }

        /// <summary>
        /// The unit's own input wire.
        /// </summary>
        public void PostInput(string input, bool state, string mac = Mac)
        {
            // The gateway reads the property "State"; a body without it counts as false.
            var body = new StringContent("{\"State\": " + (state ? "true" : "false") + "}", Encoding.UTF8, "application/json");
            // Uses the client's BasePath with a separate HttpClient and blocks on Result; an
            // unknown input name gets 404 and EnsureSuccessStatusCode throws.
            new HttpClient().PostAsync(Client.BasePath + "/devices/" + mac + "/input/" + input, body).Result.EnsureSuccessStatusCode();
        }

        public Dictionary<string, string> Listing(string mac = Mac)
        {
            // Single throws if no unit, or more than one unit, has that MAC.
            return Client.GetDevices().Single(unit => unit["mac"] == mac);
        }
    }
}
