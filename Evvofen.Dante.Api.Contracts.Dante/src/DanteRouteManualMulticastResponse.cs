/*
 * Result of a manual multicast route. It splits the transmitter and receivers that were routed
 * from the IPs that timed out: one string for the transmitter and a list for the receivers.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteRouteManualMulticastResponse {
        public string MulticastIp { get; set; }
        public DanteManualMulticastTransmitter RoutedTransmitter { get; set; }
        public string TransmitterTimedOutAtIp { get; set; }
        public List<DanteManualMulticastReceiver> ReceiversRoutedList { get; set; }
        public List<string> ReceiverTimedOutIps { get; set; }
    }
}
