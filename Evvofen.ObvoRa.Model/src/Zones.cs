/*
 * Declares the serializable zone and zone-group model in the same empty-namespace DataContract
 * form, where members at their default value are left out of the output. Zone combines nested
 * audio settings with flat offsets and flags, and ZoneGroup lists zone numbers and remote zone
 * groups.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model.Devices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "Zone")]
    public class Zone
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Number { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<FaultTriggerKey> FaultTriggerKeys { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? IsReversedPolarity { get; set; }

        /// <summary>
        /// Written by member name through StringEnumConverter and checked against RelayTypes by
        /// EnumDataType. Because it is nullable, an unset activation type is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(RelayTypes))]
        public RelayTypes? ActivationType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// DelayMS and both offsets are nullable, so an explicit 0 is written while null is
        /// omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? DelayMS { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? NightTimeOffset { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? EmergencyOffset { get; set; }

        /// <summary>
        /// A plain int, so channel index 0 is omitted and reads back as 0. BGMEnable, by contrast,
        /// is nullable and keeps null distinct from false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int BGMChannelIndex { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? BGMEnable { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// Keyed by string. Json.NET writes the keys as object property names, and
        /// DataContractSerializer writes them as key/value entries.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, Level> LevelsDictionary { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Ambient Ambient { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public EQ Eq { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public SoundMaskEQ SoundMaskEq { get; set; }
    }
    [DataContract(Namespace = "", Name = "ZoneGroup")]
    public class ZoneGroup
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// Omitted only when null. An empty list is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<int> ZoneNumbers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<RemoteZoneGroup> RemoteZoneGroups { get; set; }
    }
}
