/*
 * Event arguments wrapping one DanteRouteStatusChanged, stored as given, with an opaque State.
 * This is the payload type of IDanteClient.RouteStatusChanged.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRouteStatusChangedEventArgs : EventArgs, IStateful {
        public DanteRouteStatusChanged RouteStatusChanged { get; set; }
        public object State { get; set; }

        public DanteRouteStatusChangedEventArgs(DanteRouteStatusChanged routeStatusChangedData, object state) {
            RouteStatusChanged = routeStatusChangedData;
            State = state;
        }
    }
}
