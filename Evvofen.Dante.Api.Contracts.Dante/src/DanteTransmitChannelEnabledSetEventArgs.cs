/*
 * Event arguments holding the transmitter and an opaque State. As in the status form, no enabled
 * value is carried.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmitChannelEnabledSetEventArgs : EventArgs, IStateful{
        public DanteTransmitter Transmitter { get; set; }
        public object State { get; set; }
        
        public DanteTransmitChannelEnabledSetEventArgs(DanteTransmitter transmitter, object state) {
            Transmitter = transmitter;
            State = state;
        }
    }
}
