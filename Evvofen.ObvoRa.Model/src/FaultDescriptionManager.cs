/*
 * Holds five lists of FaultDescription, grouped as exceptions, per-device, per-device-type,
 * specific and generic descriptions, plus a list of SnmpEndpoint entries. No lookup order between
 * the lists is defined here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "FaultDescriptionManager")]
    public class FaultDescriptionManager
	{
		/// <summary>
		/// Each list is omitted when null, but an empty list is still written.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public List<FaultDescription> FaultExceptions { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<FaultDescription> DeviceSpecificDescriptions { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<FaultDescription> DeviceTypeSpecificDescriptions { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<FaultDescription> SpecificDescriptions { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<FaultDescription> GenericDescriptions { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public List<SnmpEndpoint> SnmpEndpoints { get; set; }
	}
}
