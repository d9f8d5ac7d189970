/*
 * Sends a unit number and a set of button state bytes wrapped as a bit set, then reads the reply
 * into a ReportButtonStatesResponse.
 */
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ReportButtonStates : I24Method<ReportButtonStatesResponse>
    {
        public ReportButtonStates()
        {
            addReplyParameter("Unit Number", 01);
            addReplyParameter("Button States", 174);
        }

        public Task<ReportButtonStatesResponse> ExecuteAsync(byte unitNumber, byte[] buttonStates)
        {
            return ExecuteAsync(new I24DataType[] { new UBYTE(unitNumber), new evvofenBitSet(buttonStates) });
        }

        /// <summary>
        /// The reply's first value is the unit number and its second the button bit set; either
        /// cast throws if the reply value has another type.
        /// </summary>
        protected override ReportButtonStatesResponse InterpretResponse(i24Message response)
        {
            return new ReportButtonStatesResponse((UBYTE)response.Parameters[0], (evvofenBitSet)response.Parameters[1]);
        }
    }
}
