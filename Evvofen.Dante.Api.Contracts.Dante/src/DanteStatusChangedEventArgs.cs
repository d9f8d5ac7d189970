/*
 * Event arguments wrapping any DanteStatusChanged, with an opaque State. StatusChanged.StatusType
 * tells which kind of change it is.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStatusChangedEventArgs : EventArgs, IStateful {
        public DanteStatusChanged StatusChanged { get; set; }
        public object State { get; set; }

        public DanteStatusChangedEventArgs(DanteStatusChanged statusChangeData, object state) {
            StatusChanged = statusChangeData;
            State = state;
        }
    }
}
