/*
 * Device that joins a multicast group by address, leaves it, and reports the current group
 * address.
 */
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public interface IMulticastDevice
	{
		#region Properties

		IPAddress MulticastGroupAddress { get; set; }

		#endregion

		#region Methods

		System.Threading.Tasks.Task JoinGroupAsync(IPAddress multicastGroupAddress);

		System.Threading.Tasks.Task LeaveGroupAsync();

		Task<IPAddress> GetMulticastGroupAddressAsync();

		#endregion
	}
}
