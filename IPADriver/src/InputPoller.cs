using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Platform.DriverFramework.Base;
using VideoOS.Platform.DriverFramework.Definitions;

namespace IPADriver
{
    /// <summary>
    /// Reads the unit's pullpoint on a background thread while the connection is open, and raises
    /// InputActivated / InputDeactivated for the device id of the input that changed.
    /// </summary>
    public class InputPoller
    {
        /// <summary>
        /// The gateway's input names and the device ids that BuildDevices gives them.
        /// </summary>
        private static readonly Dictionary<string, Guid> _inputIds = new Dictionary<string, Guid>()
        {
            { "1", Constants.Input1Id },
            { "2", Constants.Input2Id },
            { "3", Constants.Input3Id },
            { "4", Constants.Input4Id },
            { "tamper", Constants.TamperInput },
            { "temperature", Constants.TemperatureInput }
        };

        private readonly EventManager _eventManager;
        private readonly IPADriverConnectionManager _connectionManager;

        public InputPoller(EventManager eventManager, IPADriverConnectionManager connectionManager)
        {
            _eventManager = eventManager;
            _connectionManager = connectionManager;
        }

        public void Start()
        {
            new Thread(Poll) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends once the connection is closed. A failed call waits a moment and is tried again.
        /// </summary>
        private void Poll()
        {
            string pullpointId = null;
            while (_connectionManager.IsConnected)
            {
                try
                {
                    if (pullpointId == null)
                        pullpointId = _connectionManager.CreatePullpoint();

                    // An empty message means that no event came.
                    var message = _connectionManager.GetMessage(pullpointId);
                    if (message.ContainsKey("input"))
                    {
                        var eventId = (bool)message["state"] ? EventId.InputActivated : EventId.InputDeactivated;
                        _eventManager.NewEvent(_inputIds[(string)message["input"]].ToString(), eventId);
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
