/*
 * Serializable settings record for an announcement class. Every member except ID is nullable, so a
 * setting left null is omitted from the output while an explicit 0 or false is still written. A
 * reader can therefore tell "not set" apart from "off".
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AnnouncementClass")]
    public class AnnouncementClass
	{
		/// <summary>
		/// ID is not nullable, so an ID of 0 is omitted and reads back as 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? Priority { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? EmergencyFlag { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string StrobeColor { get; set; }

		/// <summary>
		/// MuteFlag is an int? rather than a bool?, so it can hold any integer and not only 0 or 1.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? MuteFlag { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? Duck { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? ArchiveAnnc { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? RequirePTT { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? RecoverZones { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? PartialCont { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? PreemptKill { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? PreemptAll { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? PartialAct { get; set; }

		/// <summary>
		/// MaxTime, WarnTime and ReadyTime are plain integers with no unit fixed here. A null means
		/// unset, which is distinct from 0.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? MaxTime { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? WarnTime { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? ReadyTime { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? GainAdj { get; set; }
	}
}
