/*
 * One receiver in a manual multicast route: an IP string, its channel numbers as ushort values,
 * and a flow id.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteManualMulticastReceiver {
        public string Ip { get; set; }
        public List<ushort> Channels { get; set; }
        public ushort FlowId { get; set; }
    }
}
