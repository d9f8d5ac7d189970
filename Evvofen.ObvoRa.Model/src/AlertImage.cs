/*
 * Serializable record for an alert image. All four members are nullable, so any member left null
 * is omitted from the data contract output and reads back as null.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AlertImage")]
    public class AlertImage
	{
		[DataMember(EmitDefaultValue = false)]
		public int? ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string ImageUri { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? CategoryID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
	}
}
