/*
 * Serializable transmitter, keyed by ID, with an audio IP and port.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// The contract name "RTPTransmitter" differs from the class name RtpTransmitter, and
    /// serialized data uses the contract name.
    /// </summary>
    [DataContract(Namespace = "", Name = "RTPTransmitter")]
    public class RtpTransmitter
	{
	    [Key]
		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? AudioPort { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string AudioIP { get; set; }

    }
}
