/*
 * Addressable I24 target: a name, an IP and a 16-bit device handle that can be set locally or
 * pushed with SetDeviceHandleAsync.
 */
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public interface II24Destination
    {
        string        Name { get; }
        IPAddress     IP { get; }
        ushort         DeviceHandle { get; set; }

        System.Threading.Tasks.Task SetDeviceHandleAsync(ushort handle);
    }
}
