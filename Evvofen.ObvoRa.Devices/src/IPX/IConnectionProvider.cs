/*
 * Returns an IPXConnection for a given IP endpoint.
 */
namespace Evvofen.ObvoRa.Devices.IPX
{
    using System.Net;

    public interface IConnectionProvider
    {
        IPXConnection GetConnection(IPEndPoint endpoint);
    }
}
