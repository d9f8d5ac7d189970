/*
 * Serializable description of an amplifier slot. Because of EmitDefaultValue false, zero counts
 * and false flags are left out of the output and read back as 0 and false.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AmpSlot")]
    public class AmpSlot
	{
		/// <summary>
		/// Holds the text "ID", which matches the name of the ID property.
		/// </summary>
		public const string D_a_ID = "ID";

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int NumChannels { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool BackupEnabled { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool IsLineDriver { get; set; }

		/// <summary>
		/// A null AmpType is omitted. A set value is written in JSON as its enum member name, and
		/// DataAnnotations validation checks it against the AmpTypes members.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(AmpTypes))]
        public AmpTypes? AmpType { get; set; }
	}
}
