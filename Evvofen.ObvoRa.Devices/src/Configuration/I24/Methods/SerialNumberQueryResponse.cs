/*
 * Holds the values of a serial number query reply: the serial number, the transport channel and
 * port ID bytes, a transport mask and a default router address. Each value is stored exactly as
 * passed and is read-only afterwards.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24.Types;

    public class SerialNumberQueryResponse
    {
        public SerialNumberQueryResponse(UDWORD evvofenSerialNumber, UBYTE transportChannel, UBYTE transportPortId, aesTRANSPORT_ADDR transportMask, aesTRANSPORT_ADDR defaultRouterAddress)
        {
            EvvofenSerialNumber = evvofenSerialNumber;
            TransportChannel = transportChannel;
            TransportPortId = transportPortId;
            TransportMask = transportMask;
            DefaultRouterAddress = defaultRouterAddress;
        }

        public UDWORD EvvofenSerialNumber { get; }
        public UBYTE TransportChannel { get; }
        public UBYTE TransportPortId { get; }
        public aesTRANSPORT_ADDR TransportMask { get; }
        public aesTRANSPORT_ADDR DefaultRouterAddress { get; }
    }
}
