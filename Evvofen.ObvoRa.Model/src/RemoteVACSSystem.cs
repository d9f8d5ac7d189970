/*
 * Serializable entry for a remote system, holding its number, two addresses and status flags.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// The contract name "RemoteVACSSystem" differs in case from the class name, and serialized
    /// data uses the contract name.
    /// </summary>
    [DataContract(Namespace = "", Name = "RemoteVACSSystem")]
    public class RemoteVacsSystem
	{
		[DataMember(EmitDefaultValue = false)]
		public uint SystemNumber { get; set; }

		/// <summary>
		/// A SystemNumber of 0 and any false flag are omitted and read back as defaults.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool Monitor { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string SoundCardIP { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string IpAddress { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool VacsActive { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool IsAlive { get; set; }
	}
}
