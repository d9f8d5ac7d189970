/*
 * Status change tagged TransmitChannelEnabledSet that carries only the transmitter, not the
 * enabled value itself.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteTransmitChannelEnabledSet : DanteStatusChanged {
        public DanteTransmitter Transmitter { get; set; }
        
        public DanteTransmitChannelEnabledSet(DanteTransmitter transmitter) : base(DanteStatusType.TransmitChannelEnabledSet) {
            Transmitter = transmitter;
        }
    }
}
