/*
 * Deletes a reference by number, sending one UWORD with mstat_NEVER_ACK, so the returned Task
 * carries no value and no reply layout is registered.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeleteReference : I24Method
    {
        public DeleteReference()
        {
            base.addSendParameter("Reference Number", UWORD.TypeID);
        }

        public Task ExecuteAsync(ushort referenceNumber)
        {
            return this.ExecuteAsync(new I24DataType[] { (UWORD)referenceNumber }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
