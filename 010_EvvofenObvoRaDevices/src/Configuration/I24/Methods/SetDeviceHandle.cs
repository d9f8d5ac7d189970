using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    /// <summary>
    /// Changes a device handle by addressing the device under its old handle.
    /// </summary>
    public class SetDeviceHandle : I24Method
    {
        public SetDeviceHandle()
        {
            addSendParameter("Device Handle", 70);
        }

        internal async Task ExecuteAsync(aesDEV_HANDLE oldDevHandle, aesDEV_HANDLE devHandle)
        {
            // The message must go to the old handle, because the device does not answer to the new
            // one until the change is applied.
            await base.ExecuteAsync(ParentObject.Device.IP, oldDevHandle.Value, ParentObject.Handle, new Collection<I24DataType>() { devHandle }, transportStatus: i24TransportStatus.Normal, messageStatus: i24MessageStatus.TranAck).ConfigureAwait(false);

            // Short pause after the change before any further messages are sent.
            await Task.Delay(250).ConfigureAwait(false);
        }
    }
}
