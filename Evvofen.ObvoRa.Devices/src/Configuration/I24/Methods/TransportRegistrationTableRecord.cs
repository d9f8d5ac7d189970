/*
 * Represents one row of a transport registration table. A row holds a device handle, a transport
 * channel and port ID, a transport address, and one value named for either a registration type or
 * a time. The constructor stores each argument, and no property can be set afterwards.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24.Types;

    public class TransportRegistrationTableRecord
    {
        public TransportRegistrationTableRecord(aesDEV_HANDLE deviceHandle, UBYTE transportChannel, UBYTE transportPortId, UDWORD transportAddress, UDWORD registrationTypeOrTime)
        {
            DeviceHandle = deviceHandle;
            TransportChannel = transportChannel;
            TransportPortId = transportPortId;
            TransportAddress = transportAddress;
            RegistrationTypeOrTime = registrationTypeOrTime;
        }

        public aesDEV_HANDLE DeviceHandle { get; }
        public UBYTE TransportChannel { get; }
        public UBYTE TransportPortId { get; }
        public UDWORD TransportAddress { get; }
        public UDWORD RegistrationTypeOrTime { get; }
    }
}
