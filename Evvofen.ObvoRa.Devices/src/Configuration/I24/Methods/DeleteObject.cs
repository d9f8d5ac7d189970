/*
 * Deletes a device object by handle, requesting mstat_ALWAYS_ACK, and returns the raw i24Message
 * reply, since no reply parameters are registered to interpret it.
 */
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeleteObject : I24Method
    {
        public DeleteObject()
        {
            base.addSendParameter("ObjectID", aesOBJ_HANDLE.TypeID);      // 0 - 4
        }

        public Task<Evvofen.Garrinor.I24.i24Message> ExecuteAsync(aesOBJ_HANDLE objectID)
        {
            return base.ExecuteAsync(new I24DataType[] { objectID }, Evvofen.Garrinor.I24.i24TransportStatus.tstat_ACK, Evvofen.Garrinor.I24.i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
