/*
 * Clears device status bits, either with no argument or with a bit mask sent as one unsigned word;
 * both overloads ask for transport and message acknowledgement.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ResetDevStatus : I24Method
    {
        public ResetDevStatus()
        {
            addSendParameter("Bits to Clear", 2, false, true);
        }

        /// <summary>
        /// Sends an empty parameter list, so the declared Bits to Clear entry is not sent.
        /// </summary>
        public Task ExecuteAsync()
        {
            return ExecuteAsync(new Collection<I24DataType>(), transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }

        public Task ExecuteAsync(ushort bitsToClear)
        {
            return ExecuteAsync(new Collection<I24DataType>() { new UWORD(bitsToClear) }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
