/*
 * Sends a lock refresh for an owner object address and a key, passing the key as a STRING value
 * after the owner address; the returned task carries no result value.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class RefreshLock : I24Method
    {
        public RefreshLock()
        {
            addSendParameter("Owner Object", 72);
            addSendParameter("Key", 14);
        }

        public Task ExecuteAsync(aesOBJECT_ADDR owner, string key)
        {
            return ExecuteAsync(new Collection<I24DataType>(){ owner, (STRING)key });
        }
    }
}
