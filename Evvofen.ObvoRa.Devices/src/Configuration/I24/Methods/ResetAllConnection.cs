/*
 * Sends a receiver vector and a transmitter vector to reset connections. It asks for
 * acknowledgement at both transport and message level and returns the reply message to the caller.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ResetAllConnection : I24Method
    {
        public ResetAllConnection()
        {
            addSendParameter("ReceiverVector", 02);
            addSendParameter("TransmitterVector", 02);
        }

        public Task<i24Message> ExecuteAsync(UWORD receiverVector, UWORD transmitterVector)
        {
            return ExecuteAsync(new Collection<I24DataType>() { receiverVector, transmitterVector }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
