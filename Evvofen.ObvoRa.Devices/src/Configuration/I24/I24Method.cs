/*
 * Typed base for device methods. ExecuteAsync wraps the parameters in a collection and calls the
 * untyped execute with tstat_ACK and mstat_ERROR_ACK. It then hands the reply to the subclass's
 * InterpretResponse.
 */
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class I24Method<TReturnType> : I24Method
    {
        protected async Task<TReturnType> ExecuteAsync(params I24DataType[] sendParams)
        {
            return InterpretResponse(await base.ExecuteAsync(new Collection<I24DataType>(sendParams), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ERROR_ACK).ConfigureAwait(false));
        }

        protected abstract TReturnType InterpretResponse(i24Message response);
    }
}
