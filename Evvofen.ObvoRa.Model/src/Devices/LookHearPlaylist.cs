/*
 * Sealed data-contract record describing one playlist by id, description and two flags.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "LookHearPlaylist")]
    public sealed class LookHearPlaylist
    {
#region Data Members

        [DataMember(EmitDefaultValue = false)] public int Id { get; set; }

        [DataMember(EmitDefaultValue = false)] public string Description { get; set; }

        /// <summary>
        /// A false flag is left out when serialized and reads back as false, so absence and false
        /// look the same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public bool HasText { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool HasDirection { get; set; }

#endregion
    }
}
