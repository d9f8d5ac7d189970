/*
 * Deregisters an event by sending its ID with a response destination built from this computer's
 * own address. ExecuteAsync is internal and looks up the computer's device handle from its IP
 * address on every call. It sends with mstat_NEVER_ACK, so nothing is returned.
 */
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeregisterAllEvent : I24Method
    {
        public DeregisterAllEvent()
        {
            this.addSendParameter("EventID", aesEVENT_ID.TypeID);
            this.addSendParameter("Response Destination", aesOBJECT_ADDR.TypeID);
        }

        internal Task ExecuteAsync(ushort eventID, ushort responseID)
        {
            var addr = new aesOBJECT_ADDR(0, i24Methods.GetComputerDevHandle(I24Helper.GetComputerIpAddress().ToString(), 5), responseID);

            return this.ExecuteAsync(new I24DataType[] { (aesEVENT_ID)eventID, addr }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
