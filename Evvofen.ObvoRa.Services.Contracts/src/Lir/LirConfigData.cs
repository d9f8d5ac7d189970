/*
 * Configuration exchanged by LirClient's update and get calls: a fault collector IP address string
 * and an unsigned device id.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Lir
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class LirConfigData
    {
        [DataMember]
        public string FaultCollectorIp { get; set; }

        [DataMember]
        public uint DeviceId { get; set; }
    }
}
