/*
 * Sends one reference number and builds a ConfirmReferenceResponse from reply parameters 0 and 1,
 * the echoed reference number and an element number, in registration order.
 */
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ConfirmReference : I24Method<ConfirmReferenceResponse>
    {
        public ConfirmReference()
        {
            this.addSendParameter("Reference Number", UWORD.TypeID);

            this.addReplyParameter("Reference Number", UWORD.TypeID);    // 0 - 2   
            this.addReplyParameter("Element Number", UWORD.TypeID);    // 2 - 2   
        }

        public Task<ConfirmReferenceResponse> ExecuteAsync(ushort referenceNumber)
        {
            // The one-element array matches the single send parameter registered in the
            // constructor.
            return this.ExecuteAsync(new I24DataType[] { (UWORD)referenceNumber });
        }

        protected override ConfirmReferenceResponse InterpretResponse(Evvofen.Garrinor.I24.i24Message response)
        {
            return new ConfirmReferenceResponse((UWORD)response.Parameters[0],     // 0 - 2   
                                                (UWORD)response.Parameters[1]);    // 2 - 2  
        }
    }
}
