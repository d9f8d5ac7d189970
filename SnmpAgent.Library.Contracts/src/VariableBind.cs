/*
 * One trap variable binding: an object identifier, its value carried as text, and the declared
 * data type of that text.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace SnmpAgent.Library.Contracts
{
    // This is a container used for SNMP TRAPS
    [DataContract(Namespace="http://vendor.example/SnmpAgent/Library/Contracts")]
    public class VariableBind
    {
        [DataMember]
        public String ObjectId;

        [DataMember]
        public String Value;

        [DataMember]
        public ManagedDataTypes Type;
    }
}
