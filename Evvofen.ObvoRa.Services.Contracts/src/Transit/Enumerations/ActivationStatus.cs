using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations
{
	/// <summary>
	/// Contains the possible Transit status for an Announcement Request.
	/// </summary>
	[DataContract]
	public enum ActivationStatus
	{
		/// <summary>
		/// Failure is last; new states added before it would shift its numeric value.
		/// </summary>
		[EnumMember] Active,
		[EnumMember] Inactive,
		[EnumMember] Preempted,
		[EnumMember] Failure
    }
}
