/*
 * Describes a manual multicast route: one multicast IP, one transmitter entry and a list of
 * receiver entries.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRouteManualMulticast {
        public string MulticastIp { get; set; }
        public DanteManualMulticastTransmitter Transmitter { get; set; }
        public List<DanteManualMulticastReceiver> Receivers { get; set; }
    }
}
