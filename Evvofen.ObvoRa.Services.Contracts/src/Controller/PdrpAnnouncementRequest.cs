/*
 * Announcement request that selects takes, zone groups and zones as integer sequences, plus one
 * announcement class. The sequences are declared as IEnumerable<int>, not List<int> as in
 * TelephoneAnnouncementRequest, and a null sequence is sent as nil.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class PdrpAnnouncementRequest : SimpleAnnouncementRequest
    {
        [DataMember]
        public IEnumerable<int> TakeIDs { get; set; }

        [DataMember]
        public IEnumerable<int> ZoneGroupIDs { get; set; }

        [DataMember]
        public IEnumerable<int> ZoneIDs { get; set; }

        [DataMember]
        public int AnnouncementClassID { get; set; }
    }
}
