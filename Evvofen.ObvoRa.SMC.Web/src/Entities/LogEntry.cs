/*
 * One log record for clients: a timestamp, a source, an entry type kept as free text rather than
 * an enum, and the message.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class LogEntry
    {
        [DataMember]
        public DateTime Time { get; set; }
        [DataMember]
        public string Source { get; set; }
        [DataMember]
        public string EntryType { get; set; }
        [DataMember]
        public string Message { get; set; }
    }
}
