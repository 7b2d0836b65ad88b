/*
 * Holds the connection to one gateway device. Connect splits the host into an address and a MAC,
 * builds an IPGatewayClient from them, verifies the credentials and starts an InputPoller that
 * calls back into this manager. The pairing, output-state and pull-point methods reuse the stored
 * client, MAC, user name and password, so Connect must run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security;
using DalteRel;
using VideoOS.Platform.DriverFramework;
using VideoOS.Platform.DriverFramework.Base;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Managers;

namespace IPADriver
{
    public class IPADriverConnectionManager : ConnectionManager
    {
        private InputPoller _inputPoller;
        private Uri _uri;
        private string _userName;
        private SecureString _password;
        private string _mac;
        private bool _connected = false;
        private HttpClient _httpClient = new HttpClient();
        private IPGatewayClient _client;

        public IPADriverConnectionManager(IPADriverContainer container)
            : base(container)
        {
        }

        public override void Connect(Uri uri, string userName, SecureString password, ICollection<HardwareSetting> hardwareSettings)
        {
            // A repeat call after a successful verification keeps the existing client and poller.
            if (_connected)
                return;

            _uri = uri;

            _userName = userName;

            _password = password;

            // extract actual IP and MAC from complicated uri
            var parseResult = ParseUri(uri);

            _client = new IPGatewayClient(parseResult[0], uri.Port, _httpClient);
            
            _mac = parseResult[1];

            // IsConnected reflects only this verification result, and Close clears it again.
            _connected = _client.VerifyCredentials(_mac, _userName, DalteRel.SecureStringExtensions.ToRawString(_password));

            _inputPoller = new InputPoller(Container.EventManager, this);
            _inputPoller.Start();
        }

        public string CreatePullpoint()
        {
            return _client.CreatePullpoint(_mac);
        }

        public Dictionary<string, object> GetMessage(string pullpointId)
        {
            return _client.GetEvent(pullpointId);
        }

        public void SetOutputState(string output, bool state)
        {
            _client.SetOutputState(_mac, output, state, _userName, DalteRel.SecureStringExtensions.ToRawString(_password));
        }

        public void PairDevice()
        {
            _client.PairDevice(_mac, _userName, DalteRel.SecureStringExtensions.ToRawString(_password)); 
        }

        private string[] ParseUri(Uri uri)
        {
            var ip = uri.Host.Substring(0, uri.Host.IndexOf('-')); // uri.Host.IndexOf('-') gets the first '-' character
            var mac = uri.Host.Substring(uri.Host.IndexOf('-') + 1).ToUpper();
            return new string[] { ip, mac };
        }

        public override void Close()
        {
            _connected = false;
        }

        /// <summary>
        /// Turns the stored dash form into a colon form such as "AA:BB:CC:DD:EE:FF", which the
        /// configuration manager also reports as the serial number.
        /// </summary>
        public string Mac {  get { return _mac.Replace('-', ':').ToUpper(); } }

        public override bool IsConnected 
        { 
            get 
            { 
                return _connected; 
            }
        }
    }
}
