/*
 * Confirms a transport registration for a device handle by sending five fields, and registers no
 * reply parameters. ExecuteAsync converts each argument to the I24 type its registration names, in
 * registration order. It asks for tstat_ACK with mstat_NEVER_ACK, so the returned Task carries no
 * value and no reply is interpreted.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ConfirmTransportRegistration : I24Method
    {
        public ConfirmTransportRegistration()
        {
            base.addSendParameter("Device Handle to confirm", aesDEV_HANDLE.TypeID);
            base.addSendParameter("Transport Channel", UBYTE.TypeID);
            base.addSendParameter("Transport Port ID", UBYTE.TypeID);
            base.addSendParameter("Transport Address", UDWORD.TypeID);
            base.addSendParameter("Registration Type", UWORD.TypeID);
        }

        public Task ExecuteAsync(ushort deviceHandleToConfirm, byte transportChannel, byte transportPortID, uint transportAddress, ushort registrationType)
        {
            return this.ExecuteAsync(new I24DataType[] { (aesDEV_HANDLE)deviceHandleToConfirm, (UBYTE)transportChannel, (UBYTE)transportPortID, (UDWORD)transportAddress, (UWORD)registrationType },
                                     i24TransportStatus.tstat_ACK,
                                     i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
