using System;
using System.Threading;
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework;
using VideoOS.Platform.DriverFramework.Base;
using VideoOS.Platform.DriverFramework.Exceptions;
using VideoOS.Platform.DriverFramework.Managers;
using VideoOS.Platform.DriverFramework.Definitions;

namespace IPADriver
{
    public class IPADriverOutputManager : OutputManager
    {
        private IPADriverContainer Container
        {
            get { return base.Container as IPADriverContainer; }
        }

        /// <summary>
        /// Holds a reference to each pending pulse timer until it fires, so the timer is not
        /// collected before it switches the output off.
        /// </summary>
        private readonly HashSet<TriggerTimerMap> _triggerTimers = new HashSet<TriggerTimerMap>();
        /// <summary>
        /// Indexes 0 to 2 match outputs 1 to 3.
        /// </summary>
        private bool[] _doStates = new bool[3] { false, false, false };

        public IPADriverOutputManager(IPADriverContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Throws for any id that is not one of the three outputs. A string that is not a Guid
        /// makes the Guid constructor throw FormatException.
        /// </summary>
        public override bool? IsActivated(string deviceId)
        {
            if (new Guid(deviceId) == Constants.Output1Id)
            {
                return _doStates[0];
            }
            else if (new Guid(deviceId) == Constants.Output2Id)
            {
                return _doStates[1];
            }
            else if (new Guid(deviceId) == Constants.Output3Id)
            {
                return _doStates[2];
            }
            
            throw new Exception("Is activated called for other device");
        }

        /// <summary>
        /// Switches the output on at once and schedules the switch-off after durationMs. A period
        /// of Timeout.Infinite makes the timer fire only once. Overlapping pulses on one output each
        /// get their own timer, and the first to fire switches the output off.
        /// </summary>
        public override void TriggerOutput(string deviceId, int durationMs)
        {
            if (new Guid(deviceId) == Constants.Output1Id ||
                new Guid(deviceId) == Constants.Output2Id ||
                new Guid(deviceId) == Constants.Output3Id)
            {
                // Turn ON output
                ActivateOutput(deviceId);
                // Create timer for turning off after given duration. It starts only once it is
                // stored, so even a zero duration finds it in the set.
                var triggerTimerMap = new TriggerTimerMap();
                triggerTimerMap.DeviceId = deviceId;
                triggerTimerMap.TriggerTimer = new Timer(TimerCallback, triggerTimerMap, Timeout.Infinite, Timeout.Infinite);
                lock (_triggerTimers)
                    _triggerTimers.Add(triggerTimerMap);
                triggerTimerMap.TriggerTimer.Change(durationMs, Timeout.Infinite);
            }
            else
            {
                throw new MIPDriverException("Device does not support Output commands");
            }
        }

        /// <summary>
        /// The output numbers "1" to "3" sent to the gateway map to the three output Guids. The
        /// event is raised only after the gateway call returns, so a call that throws raises no
        /// event.
        /// </summary>
        public override void ActivateOutput(string deviceId)
        {
            if (new Guid(deviceId) == Constants.Output1Id)
            {
                Container.ConnectionManager.SetOutputState("1", true);
                _doStates[0] = true;
                Container.EventManager.NewEvent(deviceId, EventId.OutputActivated);
                return;
            }
            else if (new Guid(deviceId) == Constants.Output2Id)
            {
                Container.ConnectionManager.SetOutputState("2", true);
                _doStates[1] = true;
                Container.EventManager.NewEvent(deviceId, EventId.OutputActivated);
                return;
            }
            else if (new Guid(deviceId) == Constants.Output3Id)
            {
                Container.ConnectionManager.SetOutputState("3", true);
                _doStates[2] = true;
                Container.EventManager.NewEvent(deviceId, EventId.OutputActivated);
                return;
            }

            throw new MIPDriverException("Device does not support Output commands");
        }

        public override void DeactivateOutput(string deviceId)
        {
            if (new Guid(deviceId) == Constants.Output1Id)
            {
                Container.ConnectionManager.SetOutputState("1", false);
                _doStates[0] = false;
                Container.EventManager.NewEvent(deviceId, EventId.OutputDeactivated);
                return;
            }
            else if (new Guid(deviceId) == Constants.Output2Id)
            {
                Container.ConnectionManager.SetOutputState("2", false);
                _doStates[1] = false;
                Container.EventManager.NewEvent(deviceId, EventId.OutputDeactivated);
                return;
            }
            else if (new Guid(deviceId) == Constants.Output3Id)
            {
                Container.ConnectionManager.SetOutputState("3", false);
                _doStates[2] = false;
                Container.EventManager.NewEvent(deviceId, EventId.OutputDeactivated);
                return;
            }

            throw new MIPDriverException("Device does not support Output commands");
        }

        /// <summary>
        /// Runs on a thread-pool thread. Switches the output off, then removes its timer from the
        /// set and disposes it. A switch-off that fails leaves the output on and recorded as on.
        /// </summary>
        private void TimerCallback(Object state)
        {
            var triggerTimerMap = state as TriggerTimerMap;
            if (null == triggerTimerMap)
            {
                throw new Exception("Map state unknown");
            }
            try
            {
                DeactivateOutput(triggerTimerMap.DeviceId);
            }
            catch (Exception)
            {
                // An exception here would end the process.
            }
            lock (_triggerTimers)
                _triggerTimers.Remove(triggerTimerMap);
            triggerTimerMap.TriggerTimer.Dispose();
        }
    }

    internal class TriggerTimerMap
    {
        internal Timer TriggerTimer;
        internal String DeviceId;
    }
}
