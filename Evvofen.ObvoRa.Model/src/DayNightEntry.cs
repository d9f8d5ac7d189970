/*
 * Holds one weekday's night and day start times plus an enabled flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "DayNightEntry")]
    public class DayNightEntry
	{
		/// <summary>
		/// TimeSpan.Zero and a WeekDay of Sunday (value 0) are defaults. They are omitted on output
		/// and read back unchanged, so a Sunday midnight entry still round-trips.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public TimeSpan NightStart { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public TimeSpan DayStart { get; set; }

		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(DayOfWeek))]
        public DayOfWeek WeekDay { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Enabled { get; set; }
	}
}
