using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations
{
    /// <summary>
    /// possible types of messages to be presented to a passenger
    /// AUDIO AND/OR VISUAL
    /// </summary>
	[DataContract]
	public enum AudioVisualIndicator
	{
		/// <summary>
		/// Both equals Audio plus Visual as bits, so Both is Audio | Visual.
		/// </summary>
		[EnumMember] Audio = 1,
		[EnumMember] Visual = 2,
		[EnumMember] Both = 3
	}
}
