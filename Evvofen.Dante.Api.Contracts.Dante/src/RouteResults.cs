/*
 * Holds one transmitter result and a receiver list that starts empty and cannot be replaced, only
 * filled.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class RouteResults {
        public TransmitterFlowStatus TransmitterResult { get; set; }
        public List<ReceiverFlowStatus> ReceiverResults { get; } = new List<ReceiverFlowStatus>();
    }
}
