/*
 * Changes the access password by sending the old and the new password, each preceded by its length
 * as a byte. The values follow the order of the four declared send entries, with transport and
 * message acknowledgement requested.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetAccessPassword : I24Method
    {
        public SetAccessPassword()
        {
            addSendParameter("Old Password Length", 1, lengthController: true);
            addSendParameter("Old Password", 14, isLengthControlled: true);
            addSendParameter("New Password Length", 1, lengthController: true);
            addSendParameter("New Password", 14, isLengthControlled: true);
        }

        public Task ExecuteAsync(string oldPassword, string newPassword)
        {
            // A null argument throws on its Length before anything is sent.
            return ExecuteAsync(new Collection<I24DataType>() { (UBYTE)(byte)oldPassword.Length, (STRING)oldPassword, (UBYTE)(byte)newPassword.Length, (STRING)newPassword}, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
