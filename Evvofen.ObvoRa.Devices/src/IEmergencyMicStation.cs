/*
 * Mic station that can also switch emergency paging on and off. IMicStation already includes
 * IControllerGroupMember, so listing it again adds no members.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
	public interface IEmergencyMicStation : IMicStation, IControllerGroupMember
	{
		#region Properties

		bool EmergencyPageEnabled { get; set; }

		#endregion

		#region Accessors

		System.Threading.Tasks.Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled);
		Task<bool> GetEmergencyPageEnabledAsync();

		#endregion
	}
}
