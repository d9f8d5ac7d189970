/*
 * Declares the serializable shapes for tone scheduling: tones at a time of day, templates that
 * group tones, template changes, dated tone events, and a DaySchedule that bundles events, tones
 * and day templates for one date. Each type is an empty-namespace DataContract whose members are
 * omitted at their default. As a result, TimeSpan.Zero, DateTime.MinValue, 0 and false disappear
 * from the output, while nullable members are written whenever they are set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model.ToneSchedules
{
    /// <summary>
    /// Date is a plain DateTime, so DateTime.MinValue is dropped on write and reads back as the
    /// same value.
    /// </summary>
    [DataContract(Namespace = "", Name = "DaySchedule")]
    public class DaySchedule
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ToneEvent> ToneEvents { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Tone> Tones { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<DayTemplate> DayTemplates { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime Date { get; set; }
    }

    [DataContract(Namespace = "", Name = "DayTemplate")]
    public class DayTemplate
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ToneChange> ToneChanges { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int TemplateID { get; set; }
    }

    [DataContract(Namespace = "", Name = "Tone")]
    public class Tone
    {
        /// <summary>
        /// A tone at midnight has Time equal to TimeSpan.Zero. That value is omitted and reads back
        /// as zero, so the round trip still holds.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TimeSpan Time { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ChimeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TakeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
    }

    /// <summary>
    /// Every field except Action is nullable, so a change writes only the parts it sets. Action is
    /// a plain enum, so its zero member is not written and reads back as zero.
    /// </summary>
    [DataContract(Namespace = "", Name = "ToneChange")]
    public class ToneChange
    {
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ToneChangeActions))]
        public ToneChangeActions Action { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ChimeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TakeID { get; set; }

        /// <summary>
        /// Nullable, unlike Tone.Time, so a change to midnight (TimeSpan.Zero) is written, and null
        /// means the time is left unchanged by name of the field.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TimeSpan? Time { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ToneID { get; set; }
    }

    /// <summary>
    /// A concrete occurrence with a full DateAndTime. Its source IDs are all nullable and are
    /// written only when set.
    /// </summary>
    [DataContract(Namespace = "", Name = "ToneEvent")]
    public class ToneEvent
    {
        [DataMember(EmitDefaultValue = false)]
        public int? ZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ChimeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TakeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime DateAndTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ChangeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ToneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? TemplateID { get; set; }

        /// <summary>
        /// False is omitted, so an event with no IsEnabled element reads back as disabled.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// ID 0 and a null or missing TagColor are both left out of the output.
    /// </summary>
    [DataContract(Namespace = "", Name = "ToneTemplate")]
    public class ToneTemplate
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Tone> Tones { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TagColor { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
    }
}
