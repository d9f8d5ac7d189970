/*
 * Writes a block of bytes to a device by sending a byte offset, a byte count and the data as a bit
 * set, in that order, and returns the reply message. The count is sent as given and is not derived
 * from the data.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetBinaryData : I24Method
    {
        public SetBinaryData()
        {
            addSendParameter("ByteOffset", 02);
            addSendParameter("NumberOfBytes", 2);
            addSendParameter("Data", 174);
        }

        public Task<i24Message> ExecuteAsync(UWORD byteOffset, UWORD numberOfBytes, evvofenBitSet data)
        {
            return base.ExecuteAsync(new Collection<I24DataType>() { byteOffset, numberOfBytes, data }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
