/*
 * Contract for a disableable item: a plain bool IsDisabled property plus async get and set
 * methods.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration
{
	public interface IDisableable
	{
		#region Properties

		bool IsDisabled { get; set; }

		#endregion

		#region Accessors

		Task<bool> GetIsDisabledAsync();
		Task       SetIsDisabledAsync(bool isDisabled);

		#endregion
	}
}
