/*
 * Status change naming a transmitting transmitter, tagged Transmitting. DanteRouteStatusChanged
 * holds one of these as its TransmitResult.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmitting : DanteStatusChanged {
        public DanteTransmitter Transmitter { get; set; }
        
        public DanteTransmitting(DanteTransmitter transmitter) : base(DanteStatusType.Transmitting) {
            Transmitter = transmitter;
        }
    }
}
