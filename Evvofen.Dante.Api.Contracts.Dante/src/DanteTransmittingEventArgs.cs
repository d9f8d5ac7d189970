/*
 * Event arguments holding a transmitter and an opaque State; the event form of DanteTransmitting.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmittingEventArgs : EventArgs, IStateful {
        public DanteTransmitter Transmitter { get; set; }
        public object State { get; set; }

        public DanteTransmittingEventArgs(DanteTransmitter transmitter, object state) {
            Transmitter = transmitter;
            State = state;
        }
    }
}
