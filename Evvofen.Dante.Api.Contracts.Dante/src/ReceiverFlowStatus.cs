/*
 * Outcome for one receiver: its DanteFlowStatus flags and a message.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class ReceiverFlowStatus {
        public DanteReceiver Receiver { get; set; }
        public DanteFlowStatus FlowStatus { get; set; }
        public string Message { get; set; }
    }
}
