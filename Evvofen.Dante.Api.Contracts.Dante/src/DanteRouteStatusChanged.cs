/*
 * Route-level status change holding one transmit result and a list of receive results. The caller
 * chooses the StatusType.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRouteStatusChanged : DanteStatusChanged {
        public DanteRouteStatusChanged(DanteStatusType type, DanteTransmitting transmitResult, List<DanteReceiving> receiveResults) : base( type) {
            TransmitResult = transmitResult;
            // A null list is replaced with an empty one, so ReceiveResults is non-null after
            // construction. The setter can still assign null later.
            ReceiveResults = receiveResults ?? new List<DanteReceiving>();
        }
        public DanteTransmitting TransmitResult { get; set; }
        public List<DanteReceiving> ReceiveResults { get; set; }
    }
}
