using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    /// <summary>
    /// A stored MSG announcement, as IMSGService.Announcements and GetAnnouncement(id) return it.
    /// </summary>
    [DataContract(Namespace = "http://zendeza.com/")]
    public class Announcement
    {
        [DataMember]
        public int ID { get; set; }
    }
}
