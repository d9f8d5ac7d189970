/*
 * Sends a reset request with no parameters and asks for acknowledgement at transport and message
 * level; the returned task carries no result value.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ResetCanBus : I24Method
    {
        public Task ExecuteAsync()
        {
            return ExecuteAsync(new Collection<I24DataType>(), transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
