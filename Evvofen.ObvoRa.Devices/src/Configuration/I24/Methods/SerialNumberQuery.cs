/*
 * Looks a device up by its serial number, sent as a UDWORD, and returns the transport details it
 * reports.
 */
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SerialNumberQuery : I24Method<SerialNumberQueryResponse>
    {
        public SerialNumberQuery()
        {
            addSendParameter("EVVOFEN Serial Number", 4);

            addReplyParameter("EVVOFEN Serial Number", 4);
            addReplyParameter("Transport Channel", 1);
            addReplyParameter("Transport Port ID", 1);
            addReplyParameter("Transport Address", 74);
            addReplyParameter("Transport Mask", 74);
            addReplyParameter("Default Router Address", 74);
        }

        public Task<SerialNumberQueryResponse> ExecuteAsync(uint serialNumber)
        {
            return ExecuteAsync(new I24DataType[] { (UDWORD)serialNumber });
        }

        /// <summary>
        /// The response takes the serial number at index 0, the channel and port ID as bytes at 1
        /// and 2, and transport addresses at 3 and 4; a cast throws if a reply value has another
        /// type.
        /// </summary>
        protected override SerialNumberQueryResponse InterpretResponse(i24Message response)
        {
            return new SerialNumberQueryResponse((UDWORD)response.Parameters[0],(UBYTE)response.Parameters[1],(UBYTE)response.Parameters[2],(aesTRANSPORT_ADDR)response.Parameters[3],(aesTRANSPORT_ADDR)response.Parameters[4]);
        }
    }
}
