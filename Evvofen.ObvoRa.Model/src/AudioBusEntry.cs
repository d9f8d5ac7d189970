/*
 * Maps an input or output number to an optional bus number, keyed by InputOutputNumber.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AudioBusEntry")]
    public class AudioBusEntry
	{
		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		/// <summary>
		/// As a non-nullable uint, a key of 0 is omitted on output. For BusNumber, null is omitted
		/// but 0 is written.
		/// </summary>
		[Key]
		[DataMember(EmitDefaultValue = false)]
		public uint InputOutputNumber { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public uint? BusNumber { get; set; }
	}
}
