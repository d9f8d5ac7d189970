/*
 * Same shape as the receiver entry, but with a single channel number instead of a list.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteManualMulticastTransmitter {
        public string Ip { get; set; }
        public ushort Channel { get; set; }
        public ushort FlowId { get; set; }
    }
}
