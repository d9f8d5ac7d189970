/*
 * Event arguments holding the stopped receiver and an opaque State; the event form of
 * DanteStoppedReceiving, without its tag.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStoppedReceivingEventArgs : EventArgs, IStateful {
        public DanteReceiver Receiver { get; set; }
        public object State { get; set; }

        public DanteStoppedReceivingEventArgs(DanteReceiver receiver, object state) {
            Receiver = receiver;
            State = state;
        }
    }
}
