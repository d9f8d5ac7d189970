/*
 * Request for an announcement started from a telephone. It names the action, target zones and zone
 * groups, an optional event, the extension and caller, and the phone's address, port and codec. It
 * also carries the class, chime and tone takes, the repeat interval and a monitor-only flag. The
 * zone lists are List<int> and may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class TelephoneAnnouncementRequest : SimpleAnnouncementRequest
    {
        [DataMember]
        public int ActionId { get; set; }

        [DataMember]
        public List<int> ZoneGroups { get; set; }

        [DataMember]
        public List<int> Zones { get; set; }

        /// <summary>
        /// Nullable, so "no event" can be told apart from event id 0; CallerGroupId works the same
        /// way.
        /// </summary>
        [DataMember]
        public int? EventId { get; set; }

        /// <summary>
        /// The extension is numeric and held as a ulong, not as a string like CallerId.
        /// </summary>
        [DataMember]
        public ulong Extension { get; set; }

        [DataMember]
        public string CallerId { get; set; }

        [DataMember]
        public int? CallerGroupId { get; set; }

        [DataMember]
        public string PhoneIP { get; set; }

        [DataMember]
        public int PhonePort { get; set; }

        [DataMember]
        public int CodecNumber { get; set; }

        [DataMember]
        public int AnnouncementClassId { get; set; }

        [DataMember]
        public int ChimeTakeId { get; set; }

        [DataMember]
        public int ToneTakeId { get; set; }

        [DataMember]
        public int RepeatSeconds { get; set; }

        [DataMember]
        public bool MonitorOnly { get; set; }
    }
}
