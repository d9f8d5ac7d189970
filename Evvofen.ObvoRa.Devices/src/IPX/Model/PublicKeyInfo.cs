/*
 * Data contract for a named public key and its length. A zero Length is omitted from output
 * because EmitDefaultValue is false.
 */
using System.Runtime.Serialization;


namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class PublicKeyInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public string Content { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Length { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
