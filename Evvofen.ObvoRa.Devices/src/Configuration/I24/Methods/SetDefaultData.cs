/*
 * Asks the device to restore default data, always sending the fixed validity stamp 23205 first.
 * The second overload also sends an options word after it. Both overloads request transport and
 * message acknowledgement.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetDefaultData : I24Method
    {
        public SetDefaultData()
        {
            addSendParameter("Validity Stamp", 2);
            addSendParameter("Options Flag", 2, false, true);
        }

        public Task ExecuteAsync()
        {
            // Only this overload leaves out the options word.
            return ExecuteAsync(new Collection<I24DataType>() { new UWORD(23205) }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }

        public Task ExecuteAsync(ushort optionFlags)
        {
            return ExecuteAsync(new Collection<I24DataType>() { new UWORD(23205), (UWORD)optionFlags }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
