// Stand-in for the recording server's driver framework: the events that a driver raises.
using System;

namespace VideoOS.Platform.DriverFramework.Base
{
    public class EventManager
    {
        /// <summary>
        /// The host listens here for each event that the driver raises.
        /// </summary>
        public event Action<string, Guid> EventRaised;

        public void NewEvent(string deviceId, Guid eventId)
        {
            EventRaised?.Invoke(deviceId, eventId);
        }
    }
}
