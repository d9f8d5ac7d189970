/*
 * Carries a relay number and the state it changed to.
 */
using System;

namespace Evvofen.ObvoRa.Devices
{
    public class RelayStateChangedEventArgs : EventArgs
    {
        public int RelayNumber { get; set; }

        public bool NewState { get; set; }
    }
}
