/*
 * Stands for an I24 device known only by its IP address, with the fixed device handle 0x7FF0;
 * reading SystemTypeID always throws.
 */
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public class GenericI24Device : Abstract.I24Device
    {
        public override SystemTypes SystemTypeID => throw new System.InvalidOperationException();

        public GenericI24Device(System.Net.IPAddress ip)
        {
            IP = ip;
            DeviceHandle = 0x7FF0;
        }
    }
}
