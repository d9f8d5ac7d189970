/*
 * Starts address resolution for a target device address and passes a response message ID with it,
 * optionally adding hop fields.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeviceAddressResolutionProcedure : I24Method
    {
        public DeviceAddressResolutionProcedure()
        {
            this.addSendParameter("Target Device Address", aesDEVICE_ADDR.TypeID);
            this.addSendParameter("Response Message ID", aesMESSAGE_ID.TypeID);
            this.addSendParameter("Hop Count", UBYTE.TypeID, false, true);
            this.addSendParameter("Max Hops", UBYTE.TypeID, false, true);
        }

        /// <summary>
        /// This overload sends only the address and the message ID, leaving the registered Hop
        /// Count and Max Hops off the message; neither overload returns a value, as both use
        /// mstat_NEVER_ACK.
        /// </summary>
        public Task ExecuteAsync(aesDEVICE_ADDR deviceAddress, ushort messageID)
        {
            return this.ExecuteAsync(new I24DataType[] { deviceAddress, (aesMESSAGE_ID)messageID }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
        }

        /// <summary>
        /// Hop count and max hops each go out as one byte, so each ranges from 0 to 255.
        /// </summary>
        public Task ExecuteAsync(aesDEVICE_ADDR deviceAddress, ushort messageID, byte hopCount, byte maxHops)
        {
            return this.ExecuteAsync(new I24DataType[] { deviceAddress, (aesMESSAGE_ID)messageID, (UBYTE)hopCount, (UBYTE)maxHops }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
