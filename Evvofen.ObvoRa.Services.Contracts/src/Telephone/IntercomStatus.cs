using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    /// <summary>
    /// Status of an intercom request; the announcement id is null when no announcement exists.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/")]
    public class IntercomStatus : JsonSerializableDTO
    {
        /// <summary>
        /// Initializes a new instance of the IntercomStatus class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="status">The simple response object.</param>
        public IntercomStatus(int requestId, SimpleResponse status) : this(requestId, status, null) { }

        /// <summary>
        /// Initializes a new instance of the IntercomStatus class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="status">The simple response object.</param>
        /// <param name="announcementId">The announcement id.</param>
        public IntercomStatus(int requestId, SimpleResponse status, int? announcementId)
        {
            // The status is not checked, so it can be null here, unlike in AnnouncementStatus.
            RequestId = requestId;
            Status = status;
            AnnouncementId = announcementId;
        }

        [DataMember]
        public int RequestId { get; set; }

        [DataMember]
        public int? AnnouncementId { get; set; }

        [DataMember]
        public SimpleResponse Status { get; set; }
    }
}
