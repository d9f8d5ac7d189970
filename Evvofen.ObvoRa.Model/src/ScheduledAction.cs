/*
 * Serializable schedule entry that ties an optional ActionID to a mode, seven weekday flags, date
 * and time bounds, and monthly options. Each day is a separate bool, so a day set to false is
 * omitted and reads back as false. None of these members is checked against the others here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "ScheduledAction")]
    public class ScheduledAction
    {
        [DataMember(EmitDefaultValue = false)]
        public int? ActionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Saturday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Friday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Thursday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Wednesday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Tuesday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Monday { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Sunday { get; set; }

        /// <summary>
        /// Mode is not nullable, so the enum value 0 is omitted and a missing Mode reads back as 0.
        /// In JSON it is written by name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(ScheduleMode))]
        public ScheduleMode Mode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Interval is a float? with no unit fixed here. A null Interval is omitted, but 0 is
        /// written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public float? Interval { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? MonthlyWeek { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? MonthlyDayNumber { get; set; }

        /// <summary>
        /// Dates and times are separate DateTime? members, and each one is omitted when null.
        /// StartTime and StopTime are full DateTime values, so they carry a date part as well as a
        /// time.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? StopDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? StopTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? StartTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// An ID of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        /// <summary>
        /// AllDay and OneTime false are omitted. No rule here links them to the date or time
        /// members.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool AllDay { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool OneTime { get; set; }
    }
}
