using Evvofen.Discover.Repositories;
using Evvofen.Discover.ViewModels;
using System.Collections.Generic;

namespace Evvofen.Discover.Repositories.Mock
{
    /// <summary>
    /// Mock implementation of our network adapter repository
    /// that provides no results for the dialog design-time.
    /// </summary>
    public class MockNetworkAdapterRepository : INetworkAdapterRepository
    {
        /// <summary>
        /// Returns no network adapters.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<NetworkAdapterViewModel> GetNetworkAdapters()
        {
            // An empty iterator, so callers get an empty sequence and never null.
            yield break;
        }
    }
}
