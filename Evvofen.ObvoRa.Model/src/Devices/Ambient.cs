/*
 * Data contract holding a device's ambient settings: noise sensor references, a mode, gain,
 * threshold and timing values, and links to a parent zone and device. Every member has
 * EmitDefaultValue = false, so null and default values are left out when serialized. That is why
 * most numbers are nullable: null means "not given", while an explicit 0 is still written. The
 * class has no behaviour, and values pass through unchanged.
 */
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model.Devices
{
    [DataContract(Namespace = "", Name = "Ambient")]
    public class Ambient
    {
        [DataMember(EmitDefaultValue = false)]
        public List<int> NoiseSensorIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NoiseSensorDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SlaveZoneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SlaveDeviceID { get; set; }

        /// <summary>
        /// Data annotation validation checks Mode against the values defined in AmbientMode, and
        /// Newtonsoft writes it as the enum name rather than a number. Mode is not nullable, so a
        /// value equal to the enum default (0) is omitted on output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [EnumDataType(typeof(AmbientMode))]
        [JsonConverter(typeof(StringEnumConverter))]
        public AmbientMode Mode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? LimitGainRange { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SensorThreshold { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ReleaseSeconds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AttackSeconds { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? CalibrationConstant { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? ScalingConstant { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string NoiseSensorIpAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NoiseSensorDeviceHandle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NoiseSensorGroupNumber { get; set; }

        /// <summary>
        /// ParentZoneNumber, ParentZoneID and ParentDeviceID are plain ints, so a value of 0 is
        /// dropped when serialized and cannot be told apart from a missing one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ParentZoneNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ParentZoneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DeviceHandle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IpAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MacAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ParentDeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<int> NoiseSensorDeviceIDs { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<string> NoiseSensorIPs { get; set; }
    }

}
