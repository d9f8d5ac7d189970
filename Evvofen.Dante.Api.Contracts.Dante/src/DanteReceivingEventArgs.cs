/*
 * Event arguments holding the same transmitter and receiver pair as DanteReceiving, plus an opaque
 * State. The status type tag is not carried.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteReceivingEventArgs : EventArgs, IStateful {
        public DanteTransmitter Transmitter { get; set; }
        public DanteReceiver Receiver { get; set; }
        public object State { get; set; }

        public DanteReceivingEventArgs(DanteTransmitter transmitter, DanteReceiver receiver, object state) {
            Transmitter = transmitter;
            Receiver = receiver;
            State = state;
        }
    }
}
