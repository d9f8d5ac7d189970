/*
 * Pairs a transmitter flow status with the permanent flow it refers to.
 */
namespace Evvofen.Dante.Api.Contracts.Dante
{
    public class TransmitterFlowResult
    {
        public TransmitterFlowStatus FlowStatus { get; set; }
        public PermanentMulticastTransmitterFlow Flow { get; set; }
    }
}
