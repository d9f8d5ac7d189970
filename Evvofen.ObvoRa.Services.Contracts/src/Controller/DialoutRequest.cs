/*
 * Dial-out request that targets one integer zone instead of the string lists of the delayed and
 * live variants. Its ID-suffixed members differ on the wire from the Id-spelt ones.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class DialoutRequest:SimpleAnnouncementRequest
    {
        #region Public Properties
        
        [DataMember]
        public string NumbersToDial { get; set; }

        [DataMember]
        public int ZoneID { get; set; }

        [DataMember]
        public int AnnouncementClassID { get; set; }
        #endregion
    }
}
