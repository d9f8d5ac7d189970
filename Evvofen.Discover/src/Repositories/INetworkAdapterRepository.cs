/*
 * Lists the local network adapters as view models.
 */
using System.Collections.Generic;
using Evvofen.Discover.ViewModels;

namespace Evvofen.Discover.Repositories
{
	public interface INetworkAdapterRepository
	{
		IEnumerable<NetworkAdapterViewModel> GetNetworkAdapters();
	}
}
