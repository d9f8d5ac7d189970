/*
 * Sends a reference number and returns the reference number and element number that the device
 * replies with.
 */
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SelectReference : I24Method<SelectReferenceResponse>
    {
        public SelectReference()
        {
            addSendParameter("Reference Number", 2);
            addReplyParameter("Reference Number", 2);
            addReplyParameter("Element Number", 2);
        }

        public Task<SelectReferenceResponse> ExecuteAsync(ushort referenceNumber)
        {
            return ExecuteAsync(new I24DataType[] { (UWORD)referenceNumber });
        }

        /// <summary>
        /// Index 0 is read as the reference number and index 1 as the element number, in the order
        /// the reply parameters are declared.
        /// </summary>
        protected override SelectReferenceResponse InterpretResponse(i24Message response)
        {
            return new SelectReferenceResponse((UWORD)response.Parameters[0],(UWORD)response.Parameters[1]);
        }
    }
}
