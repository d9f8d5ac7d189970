/*
 * Builds a device from a type name, an IP address and a MAC, and gives the type name of a device.
 */
using System.Net;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Discovery;

namespace Evvofen.Discover.Repositories
{
	public interface IDeviceFactory
	{
		IDevice CreateDevice(string deviceType, IPAddress ip, string mac);

		string GetDeviceType(IDevice deviceViewModel);
	}
}
