/*
 * Describes one action as a flat record of settable properties with no behavior, shaped for
 * DataContract serialization and for Json.NET, which also honors DataMember attributes. Nearly
 * every member is nullable or a list, so an unset value stays null and is left out of the output.
 * The enum members carry StringEnumConverter, so they travel as names rather than numbers.
 */
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// The empty Namespace and fixed Name keep the serialized element called VacsAction with no
    /// contract namespace, so renaming the class would not change the serialized shape.
    /// </summary>
    [DataContract(Namespace = "", Name = "VacsAction")]
    public class VacsAction
    {
        /// <summary>
        /// Because EmitDefaultValue is false on a plain int, an ID of 0 is not written at all, and
        /// a reader that finds no ID gets 0 back. [Key] marks this member as the record's key for
        /// tools that read data annotations.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Key]
        public int ID { get; set; }

        /// <summary>
        /// A null list is omitted, but an empty list is not null, so it is still written as an
        /// empty array. The same holds for every list member here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<int> ZoneNumbers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> EmailListIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Login { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LoginPromptID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EventID { get; set; }

        /// <summary>
        /// Unlike most members here this bool is not nullable, so false equals the default and is
        /// dropped from the output; a missing field and false read back the same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool PromptForEvent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> ZoneGroupIDs { get; set; }

        /// <summary>
        /// StringEnumConverter makes Json.NET write the member's name instead of its number.
        /// EnumDataType lets validation reject a number that matches no defined member, and null
        /// leaves the field out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ActionDestinationTypes))]
        public ActionDestinationTypes? DestinationType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? StopActionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LogicID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? StopMicNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DefaultZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ToneInterval { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? BlankingZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DialoutToneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ToneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ChimeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? RepeatInterval { get; set; }

        /// <summary>
        /// As a byte, PlayCount can only hold 0 to 255, and 0 is not the default here because the
        /// type is nullable.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public byte? PlayCount { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? StartDelay { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TTSLanguageCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(Genders))]
        public Genders? TTSGender { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AlternateMicNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> LockMicNumbers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string EmailBody { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TTSText { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SignText { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? VisualDurationOverrideSeconds { get; set; }

        /// <summary>
        /// The only fractional timing member: a double allows a value such as 0.5 seconds, while
        /// the other intervals and delays are whole ints.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double? AudioDelaySeconds { get; set; }

        /// <summary>
        /// Type is not nullable, so the ActionTypes member whose numeric value is 0 counts as the
        /// default and is omitted. A reader missing the field gets that same 0 value back.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ActionTypes))]
        public ActionTypes Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> TakeIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(AudioVisual))]
        public AudioVisual? AVFlag { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AnncClassID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ActionGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AlertCategoryID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FaultNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FaultType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ActivatedEntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? QueryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EndEntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(DeviceTypes))]
        public DeviceTypes? InputType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? StopEntryCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? GlobalActionID { get; set; }

        /// <summary>
        /// A bool? keeps three states: null is omitted, while both true and false are written,
        /// because false differs from the null default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? UseTakeText { get; set; }
    }
}
