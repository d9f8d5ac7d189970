/*
 * A serializable record of sound-masking EQ settings for one device and zone, carrying network
 * identity, gain, bypass, noise type and descriptive fields. The DataContract and Newtonsoft
 * attributes control how it is written out. Equality and hashing work from the same set of scalar
 * and nullable members, so instances can serve as dictionary keys or be deduplicated in sets.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
namespace Evvofen.ObvoRa.Model
{

    /// <summary>
    /// An empty Namespace keeps the serialized element unqualified, and EmitDefaultValue = false on
    /// each member leaves out zeros, false and nulls, which still read back as the same defaults.
    /// </summary>
    [DataContract(Namespace = "", Name = "SoundMaskEQ")]
    public sealed class SoundMaskEQ : IEquatable<SoundMaskEQ>
    {
        /// <summary>
        /// Gets or sets the DeviceID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int DeviceID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int ZoneID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<EQBand> Bands { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double Gain { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Bypass { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Tag { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ushort? DeviceHandle { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string IP { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MacAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? GainRampEnd { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Index { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum name instead of its number in JSON, and EnumDataType
        /// makes DataAnnotations validation reject values not defined in NoiseTypes.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(NoiseTypes))]
        public NoiseTypes? NoiseType { get; set; }

        public bool Equals(SoundMaskEQ other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Strings use ordinal ==, and nullable members count as equal only when both are null
            // or both hold equal values. Gain uses double.Equals, so NaN equals NaN here.
            return DeviceID == other.DeviceID && ZoneID == other.ZoneID && Gain.Equals(other.Gain) && Bypass == other.Bypass && Tag == other.Tag && DeviceHandle == other.DeviceHandle && IP == other.IP && MacAddress == other.MacAddress && Nullable.Equals(GainRampEnd, other.GainRampEnd) && Index == other.Index && Description == other.Description && NoiseType == other.NoiseType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type match is required before the typed comparison runs.
            if (obj.GetType() != GetType()) return false;
            return Equals((SoundMaskEQ)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts from DeviceID, then multiplies by 397 and XORs each following
                // member in turn. Unchecked lets overflow wrap around, and null strings and empty
                // nullables contribute 0.
                int hashCode = DeviceID;
                hashCode = hashCode * 397 ^ ZoneID;
                hashCode = hashCode * 397 ^ Gain.GetHashCode();
                hashCode = hashCode * 397 ^ Bypass.GetHashCode();
                hashCode = hashCode * 397 ^ (Tag != null ? Tag.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ DeviceHandle.GetHashCode();
                hashCode = hashCode * 397 ^ (IP != null ? IP.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (MacAddress != null ? MacAddress.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ GainRampEnd.GetHashCode();
                hashCode = hashCode * 397 ^ Index.GetHashCode();
                hashCode = hashCode * 397 ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ NoiseType.GetHashCode();
                return hashCode;
            }
        }
    }
}
