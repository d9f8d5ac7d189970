/*
 * Wraps a single address string. A null Address is omitted when serialized.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "EmailAddress")]
    public class EmailAddress
	{
		[DataMember(EmitDefaultValue = false)]
		public string Address { get; set; }
    }
}
