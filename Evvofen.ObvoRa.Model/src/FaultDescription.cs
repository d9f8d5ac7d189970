/*
 * Text description tied to an optional fault device, fault number, device type and fault type. Any
 * member left null is omitted when serialized.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "FaultDescription")]
    public class FaultDescription
	{
		[DataMember(EmitDefaultValue = false)]
		public int? FaultDeviceID { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? FaultNumber { get; set; }

		/// <summary>
		/// In JSON, DeviceFaultType is written by enum name, and validation checks it against the
		/// DeviceTypes members.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(DeviceTypes))]
        public DeviceTypes? DeviceFaultType { get; set; }

		/// <summary>
		/// FaultType is a plain int?, whereas DeviceFaultType is an enum.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? FaultType { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Description { get; set; }
	}
}
