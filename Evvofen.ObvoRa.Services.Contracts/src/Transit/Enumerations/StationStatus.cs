using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations
{
    /// <summary>
    /// Contains the possible Transit Station states.
    /// </summary>
    [DataContract]
	public enum StationStatus
	{
		/// <summary>
		/// Zero is the default, so an unset status reads as Unknown.
		/// </summary>
		[EnumMember] Unknown = 0, // PDRP status only
		[EnumMember] Online = 1,
		[EnumMember] Offline = 2, // Live status only
		[EnumMember] Error = 3 // Live status only
	}
}
