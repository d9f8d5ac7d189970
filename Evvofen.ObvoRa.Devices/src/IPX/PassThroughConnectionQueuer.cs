/*
 * Connection provider that creates a new, separate IPXConnection on every call, without queuing or
 * reuse.
 */
using System.Collections.Concurrent;
using System.Net;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public class PassThroughConnectionQueuer : IConnectionProvider
    {
        public IPXConnection GetConnection(IPEndPoint endpoint)
        {
            return new IPXConnection(endpoint);
        }
    }
}
