/*
 * Builds an announcement status update with an announce code, notify flags and an optional
 * duration, registered in that order.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24UpdateAnnouncementStatus : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x0200; } }
        public i24UpdateAnnouncementStatus()
        {
            this.addSendParameter("Announce Code", UBYTE.TypeID);
            this.addSendParameter("Notify Flags", UWORD.TypeID);
            this.addSendParameter("Announcement Duration", UWORD.TypeID, optional: true);
        }

        public static byte[] buildSend(i24Message msg, UBYTE anncCode, UWORD notifyFlags, UWORD anncDuration = null)
        {
            msg.Parameters.Clear();
            msg.Parameters.Add(anncCode);
            msg.Parameters.Add(notifyFlags);
            // A null duration is left out entirely, so the message then carries only the two
            // required fields, which matches the optional registration of the third.
            if (anncDuration != null)
                msg.Parameters.Add(anncDuration);

            return msg.Message;
        }
    }
}
