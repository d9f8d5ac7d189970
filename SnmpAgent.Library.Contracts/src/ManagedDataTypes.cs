/*
 * Value types that a scalar managed object or trap variable can declare. The data contract carries
 * each member by name, so renaming one changes the wire form, while reordering changes only the
 * numeric values.
 */
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SnmpAgent.Library.Contracts
{
    [DataContract(Namespace = "http://vendor.example/SnmpAgentLibrary")]
    public enum ManagedDataTypes
    {
        [EnumMember]
        OctetString, // 0
        [EnumMember]
        Integer32, // 1
        [EnumMember]
        NullType, // 2
        [EnumMember]
        ObjectId, // 3
        [EnumMember]
        IpAddress, // 4
        [EnumMember]
        Counter32, // 5
        [EnumMember]
        Gauge32, // 6
        [EnumMember]
        TimeTicks, // 7
        [EnumMember]
        Counter64 // 8
    }
}
