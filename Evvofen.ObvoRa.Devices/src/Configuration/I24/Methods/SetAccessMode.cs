/*
 * Sends an access mode with a password, putting the password length as a byte just before the
 * password text so the length-controlled entry can be sized.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
   public class SetAccessMode : I24Method
    {
        public SetAccessMode()
        {
            addSendParameter("Access Mode", 2);
            addSendParameter("Password Length", 1,lengthController:true);
            addSendParameter("Password", 14,isLengthControlled:true);
        }

        public Task ExecuteAsync(ushort accessMode, string password)
        {
            // A null password throws here. In an unchecked context a length above 255 wraps, so
            // 300 becomes 44.
            return ExecuteAsync(new Collection<I24DataType>(){ (UWORD)accessMode, (UBYTE)(byte)password.Length, (STRING)password}, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
