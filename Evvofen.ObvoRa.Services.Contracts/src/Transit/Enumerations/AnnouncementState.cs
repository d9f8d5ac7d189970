using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations
{
    /// <summary>
    /// Contains the possible Transit states for an Announcement Request.
    /// </summary>
    [DataContract]
    public enum AnnouncementState
    {
        /// <summary>
        /// Reported by headend and station clients; Killed and Finished are the final states.
        /// </summary>
        [EnumMember] Ready,
        [EnumMember] Active,
        [EnumMember] Inactive,
        [EnumMember] Error,
        [EnumMember] Preempted,
        [EnumMember] Killed,
        [EnumMember] Finished
    }
}
