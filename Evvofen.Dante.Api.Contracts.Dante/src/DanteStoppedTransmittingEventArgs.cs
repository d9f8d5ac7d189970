/*
 * Event arguments holding the stopped transmitter and an opaque State; the event form of
 * DanteStoppedTransmitting.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStoppedTransmittingEventArgs : EventArgs, IStateful {
        public DanteTransmitter Transmitter { get; set; }
        public object State { get; set; }

        public DanteStoppedTransmittingEventArgs(DanteTransmitter transmitter, object state) {
            Transmitter = transmitter;
            State = state;
        }
    }
}
