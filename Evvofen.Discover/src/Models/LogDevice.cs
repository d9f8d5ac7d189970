/*
 * Data-contract record of one device: its type, IP and MAC address as strings, plus the log
 * entries collected for it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.Discover.Models
{
    [DataContract]
    public class LogDevice
    {
        [DataMember]
        public string DeviceType { get; set; }

        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public List<LogEntry> LogEntries { get; set; }

        [DataMember]
        public string MacAddress { get; set; }
    }
}
