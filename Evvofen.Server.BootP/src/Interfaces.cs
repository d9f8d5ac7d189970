/*
 * Contracts between the server pieces. IAddressProvider exposes bindings and a range reset,
 * IBootPServer adds start and stop, and IAddressQueryProvider is what BootPComponent uses to look
 * up, allot and free addresses.
 */
using System.Net;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    public interface IAddressProvider
    {
        IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> Mapping { get; }
        void Reset(IPAddress rangeStart, IPAddress rangeStop);
    }

    public interface IBootPServer : IAddressProvider
    {
        void Start();
        void Stop();
    }

    public interface IAddressQueryProvider
    {
        IPAddress Lookup(PhysicalAddress mac);
        PhysicalAddress Lookup(IPAddress ip);

        /// <summary>
        /// AddressProvider returns null when no address in its range is free.
        /// </summary>
        IPAddress Request(PhysicalAddress mac);
        bool Release(PhysicalAddress mac);
    }
   
}
