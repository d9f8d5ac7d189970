/*
 * Outcome for a transmitter: its DanteFlowStatus flags and a message.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class TransmitterFlowStatus {
        public DanteTransmitter Transmitter { get; set; }
        public DanteFlowStatus FlowStatus { get; set; }
        public string Message { get; set; }
    }
}
