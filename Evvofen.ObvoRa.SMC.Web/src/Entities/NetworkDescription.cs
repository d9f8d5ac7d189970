/*
 * Network settings of a single interface, all held as plain strings (name, MAC, IP address,
 * netmask and gateway), with no format checks in this class.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class NetworkDescription
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string MacAddress { get; set; }
        [DataMember]
        public string IpAddress { get; set; }
        [DataMember]
        public string Netmask { get; set; }
        [DataMember]
        public string Gateway { get; set; }
    }
}
