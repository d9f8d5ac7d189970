/*
 * A recorded fault: the base device and type fields plus a fault id and the first and last times
 * it occurred. The constructor hands the shared fields to the base and passes the description
 * straight through, null included.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    [DataContract(Namespace = "http://vendor.example/SystemSupervision/")]
    public class Fault : FaultBase
    {
        public Fault(uint faultId, uint deviceId, ushort faultType, ushort faultNumber, short? optional, string description,
            DateTime firstOccurance, DateTime lastOccurance)
            : base(deviceId, faultType, faultNumber, optional, description)
        {
            FaultId = faultId;
            FirstOccurence = firstOccurance;
            LastOccurence = lastOccurance;
        }

        [DataMember]
        public uint FaultId { get; set; }

        [DataMember]
        public DateTime FirstOccurence { get; set; }

        [DataMember]
        public DateTime LastOccurence { get; set; }
    }
}
