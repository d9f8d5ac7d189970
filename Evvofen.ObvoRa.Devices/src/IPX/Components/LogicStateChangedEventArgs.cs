using System;
using LogicTrigger = Evvofen.ObvoRa.Devices.TitanOne.Components.LogicTrigger;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    /// <summary>
    /// Raised by IPXLogicTrigger for each logic input whose state a notification changed; the
    /// trigger already holds its new CurrentState.
    /// </summary>
    public class LogicStateChangedEventArgs : EventArgs
    {
        public LogicTrigger Trigger { get; }

        public LogicStateChangedEventArgs(LogicTrigger trigger)
        {
            Trigger = trigger;
        }
    }
}
