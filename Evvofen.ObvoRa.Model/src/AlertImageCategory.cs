/*
 * Pairs a category Name with an ID. A null Name or an ID of 0 is omitted when serialized.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "AlertImageCategory")]
    public class AlertImageCategory
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }
	}
}
