/*
 * Gives a device a new device handle. The message goes to the device IP and its old handle value,
 * and the returned task completes only after a 250 ms pause following the reply.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetDeviceHandle : I24Method
    {
        public SetDeviceHandle()
        {
            addSendParameter("Device Handle", 70);
        }

        internal async Task ExecuteAsync(aesDEV_HANDLE OldHandle, aesDEV_HANDLE Handle)
        {
            await base.ExecuteAsync(ParentObject.Device.IP, OldHandle.Value, ParentObject.Handle, new Collection<I24DataType>() { Handle }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false);

            await Task.Delay(250).ConfigureAwait(false);
        }
    }
}
