/*
 * Groups NoiseSensor entries under an optional owner device ID.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "NoiseSensorGroup")]
    public class NoiseSensorGroup
	{
		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? OwnerDeviceID { get; set; }

		/// <summary>
		/// A null Sensors list is omitted, but an empty list is written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<NoiseSensor> Sensors { get; set; }
	}
}
