/*
 * Key made of an optional fault type, device ID, device type and fault number. The class overrides
 * neither Equals nor GetHashCode, so two instances with equal values still compare by reference.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "FaultTriggerKey")]
    public class FaultTriggerKey
	{
		[DataMember(EmitDefaultValue = false)]
		public int? FaultType { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? DeviceID { get; set; }

		/// <summary>
		/// Written in JSON by enum name, and validated against DeviceTypes.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(DeviceTypes))]
        public DeviceTypes? DeviceFaultType { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? FaultNumber { get; set; }
	}
}
