using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    #region Enums
    /// <summary>
    /// The fields that the TelephoneInterface can change/use
    /// </summary>
    [DataContract(Namespace = "http://zendeza.com/")]
    public enum FieldType
    {
        /// <summary>
        /// The serialized member names are the wire contract; rename only together with every
        /// client.
        /// </summary>
        [EnumMember] EntryCode,
        [EnumMember] ZoneGroup,
        [EnumMember] Zone,
        [EnumMember] EventId,
        [EnumMember] ActionId
    }
    #endregion
}
