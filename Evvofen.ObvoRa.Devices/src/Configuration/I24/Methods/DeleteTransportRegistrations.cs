/*
 * Deletes the transport registrations of one device handle, sent as aesDEV_HANDLE with
 * mstat_NEVER_ACK. The argument goes in a Collection rather than an array, and the returned Task
 * carries no value.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeleteTransportRegistrations : I24Method
    {
        public DeleteTransportRegistrations()
        {
            base.addSendParameter("Device Handle to delete", aesDEV_HANDLE.TypeID);
        }

        public Task ExecuteAsync(ushort deviceHandle)
        {
            return base.ExecuteAsync(new Collection<I24DataType>() { (aesDEV_HANDLE)deviceHandle }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
