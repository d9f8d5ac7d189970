/*
 * Status change naming the transmitter that stopped, tagged StoppedTransmitting. No receivers are
 * listed.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteStoppedTransmitting : DanteStatusChanged {
        public DanteTransmitter Transmitter { get; set; }
        
        public DanteStoppedTransmitting(DanteTransmitter transmitter) : base(DanteStatusType.StoppedTransmitting) {
            Transmitter = transmitter;
        }
    }
}
