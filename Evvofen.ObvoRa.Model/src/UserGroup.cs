/*
 * Names a user group by numeric ID, name and abbreviation; an ID of 0 or a null string is left out
 * when serialized.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "UserGroup")]
    public class UserGroup
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Abbreviation { get; set; }
    }
}
