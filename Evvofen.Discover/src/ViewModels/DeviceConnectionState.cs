/*
 * Tracks whether a device is connecting, connected or offline.
 */
namespace Evvofen.Discover.ViewModels
{
	public enum DeviceConnectionState
	{
		Connecting,
		Connected,
		Offline,
	}
}
