/*
 * Status change linking a transmitter to a receiver, tagged Receiving. DanteRouteStatusChanged
 * keeps a list of these as its receive results.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteReceiving : DanteStatusChanged {
        public DanteReceiving(DanteTransmitter transmitter, DanteReceiver receiver) : base(DanteStatusType.Receiving) {
            Transmitter = transmitter;
            Receiver = receiver;
        }
        
        public DanteTransmitter Transmitter { get; set; }
        public DanteReceiver Receiver { get; set; }
    }
}
