/*
 * Data-contract record of one log line: an optional time, plus the device name, severity, source
 * and message, all kept as text.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.Discover.Models
{
    [DataContract]
    public class LogEntry
    {
        [DataMember]
        public DateTime? EntryTime { get; set; }

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string Severity { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
