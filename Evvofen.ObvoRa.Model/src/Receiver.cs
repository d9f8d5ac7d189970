/*
 * Describes a receiver as a data contract with an empty namespace, so each member is written under
 * its own property name.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// ID, Bundle and NumberOfChannels are dropped whenever they are 0.
    /// </summary>
    [DataContract(Namespace = "", Name = "Receiver")]
    public class Receiver
	{
		public const string D_se_Receiver = "Receiver";

		[DataMember(EmitDefaultValue = false)]
		public int ID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int Bundle { get; set; }

		/// <summary>
		/// TypeString is left out of the output when null, and a reader then gets null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string TypeString { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int NumberOfChannels { get; set; }
	}
}
