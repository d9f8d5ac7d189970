/*
 * Serializable sensor with an ID, a description and an optional zone ID.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "NoiseSensor")]
    public class NoiseSensor
	{
		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }

		/// <summary>
		/// A null SensorZoneID is omitted, but 0 is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? SensorZoneID { get; set; }
	}
}
