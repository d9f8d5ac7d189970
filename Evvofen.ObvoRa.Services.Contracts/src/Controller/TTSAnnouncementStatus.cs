/*
 * Announcement status that also carries an audio duration. The setter is private, but the
 * DataContractSerializer still fills it from the message on receipt, without running this
 * constructor.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public class TTSAnnouncementStatus : AnnouncementStatus
    {
        [DataMember]
        public float AudioDuration { get; private set; }

        /// <summary>
        /// Id and status go to the base constructor; the duration is set only here and on
        /// deserialization.
        /// </summary>
        public TTSAnnouncementStatus(int announcementId, SimpleResponse status, float audioDuration) :base(announcementId, status)
        {
            AudioDuration = audioDuration;
        }
    }
}
