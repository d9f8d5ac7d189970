/*
 * Status change naming the receiver that stopped, tagged StoppedReceiving. It carries no
 * transmitter.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStoppedReceiving : DanteStatusChanged {
        public DanteReceiver Receiver { get; set; }
        
        public DanteStoppedReceiving(DanteReceiver receiver) : base(DanteStatusType.StoppedReceiving) {
            Receiver = receiver;
        }
    }
}
