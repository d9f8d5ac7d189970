/*
 * Access modes a managed object can carry; the data contract sends each one by its member name.
 */
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SnmpAgent.Library.Contracts
{
    [DataContract(Namespace="http://vendor.example/SnmpAgent/Library/Contracts")]
    public enum AccessLevels
    {
        [EnumMember]
        ReadOnly,
        [EnumMember]
        WriteOnly,
        [EnumMember]
        ReadWrite
    }
}
