/*
 * Places firmware asynchronously, reports success as a bool, and exposes the firmware location.
 */
using System.Threading.Tasks;

namespace Evvofen.Discover.Repositories
{
	public interface IFirmwareSource
	{
		Task<bool> PlaceFirmwareAsync();
		string FirmwareLocation { get; }
	}
}
