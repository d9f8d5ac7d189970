/*
 * Holds two data-contract enums for Virtual528: announce request state and controller state.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Virtual528
{
    #region Enums
    [DataContract]
    public enum AnnounceRequestStatus
    {
        [EnumMember] Pending,
        [EnumMember] Active,
        [EnumMember] Failed,
        [EnumMember] InvalidEntryCode
    }

    /// <summary>
    /// Down comes first, so an unset value reads as Down.
    /// </summary>
    [DataContract]
    public enum ControllerStatus
    {
        [EnumMember] Down,
        [EnumMember] Up
    }
    #endregion
}
