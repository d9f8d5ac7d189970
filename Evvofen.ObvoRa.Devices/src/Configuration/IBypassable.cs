/*
 * Contract for a bypassable item: a nullable IsBypassed property plus async get and set methods.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration
{
	public interface IBypassable
	{
		#region Properties

		bool? IsBypassed { get; set; }

		#endregion

		#region Accessors

		Task<bool> GetIsBypassedAsync();
		Task       SetIsBypassedAsync(bool isBypassed);

		#endregion
	}
}
