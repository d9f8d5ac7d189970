/*
 * Ambient compensation speeds. Serializers that honour EnumMember write each one as its digit
 * string, "0" to "3", rather than its name, and read it back the same way.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    using global::System.Runtime.Serialization;

    public enum AmbientCompensationSpeed
    {
        [EnumMember(Value = "0")]
        UserDefined = 0,
        [EnumMember(Value = "1")]
        Slow = 1,
        [EnumMember(Value = "2")]
        Medium = 2,
        [EnumMember(Value = "3")]
        Fast = 3
    }
}
