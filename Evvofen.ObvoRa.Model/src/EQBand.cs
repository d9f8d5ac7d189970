/*
 * Serializable single equalizer band. Its numeric parameters are nullable, so a band can carry
 * only the ones that apply to it and leave the rest unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "EQBand")]
    public class EQBand
	{
		[DataMember(EmitDefaultValue = false)]
		public int? Slope { get; set; }

		/// <summary>
		/// Class is nullable and omitted when null. In JSON, a set value is written as its enum
		/// name.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(EQClass))]
        public EQClass? Class { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public double? Bandwidth { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public double? Gain { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? CenterFrequency { get; set; }

		/// <summary>
		/// Type is not nullable, so the enum value 0 is omitted and a missing Type reads back as
		/// that value.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(EQType))]
        public EQType Type { get; set; }

		/// <summary>
		/// An ID of 0 is likewise omitted.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }
	}
}
