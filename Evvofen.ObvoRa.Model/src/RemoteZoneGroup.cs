/*
 * Names a zone group by system number and zone group ID, both of them nullable.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    /// <summary>
    /// Null members are omitted. SystemNumber here is an int?, whereas RemoteVacsSystem uses a
    /// uint.
    /// </summary>
    [DataContract(Namespace = "", Name = "RemoteZoneGroup")]
    public class RemoteZoneGroup
    {
        [DataMember(EmitDefaultValue = false)]
        public int? SystemNumber { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ZoneGroupID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
