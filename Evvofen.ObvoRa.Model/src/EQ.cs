/*
 * Serializable equalizer settings for a device or zone. It holds a list of EQBand entries plus an
 * overall gain, a bypass flag and device addressing fields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "EQ")]
    public class EQ
	{
		[DataMember(EmitDefaultValue = false)]
		public int DeviceID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ZoneID { get; set; }

		/// <summary>
		/// A null Bands list is omitted, but an empty list is still written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<EQBand> Bands { get; set; }

		/// <summary>
		/// A Gain of 0.0 and a Bypass of false are omitted and read back as those same defaults.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double Gain { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool Bypass { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Tag { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public ushort? DeviceHandle { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string IP { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string MacAddress { get; set; }
	}
}
