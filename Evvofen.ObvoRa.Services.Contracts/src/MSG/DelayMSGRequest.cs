/*
 * Describes a serializable MSG request that adds an input endpoint, an audio-detect flag, a
 * duration limit and a play count to the announcement id kept by the MSGRequest base. The three
 * constructors all chain into the last one, which rejects a null endpoint and then sets every
 * property.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class DelayMSGRequest : MSGRequest
    {
        [DataMember]
        public Endpoint InputEndpoint { get; private set; }
        [DataMember]
        public bool AudioDetect { get; set; }
        [DataMember]
        public int RequestDurationLimit { get; set; }
        [DataMember]
        public int PlayCount { get; set; }

        /// <summary>
        /// Defaults requestDurationLimit to 0 and playCount to 1, so (5, ep, true) ends as (5, ep,
        /// true, 0, 1).
        /// </summary>
        public DelayMSGRequest(int announcementId, Endpoint inputEndpoint, bool audioDetect) : this(announcementId, inputEndpoint, audioDetect, 0, 1) { }
        public DelayMSGRequest(int announcementId, Endpoint inputEndpoint, bool audioDetect, int requestDurationLimit) : this(announcementId, inputEndpoint, audioDetect, requestDurationLimit, 1) { }
        public DelayMSGRequest(int announcementId, Endpoint inputEndpoint, bool audioDetect, int requestDurationLimit, int playCount) : base(announcementId)
        {
            if (inputEndpoint == null)
                throw new ArgumentNullException(nameof(inputEndpoint));
            this.InputEndpoint = inputEndpoint;
            this.AudioDetect = audioDetect;
            this.RequestDurationLimit = requestDurationLimit;
            this.PlayCount = playCount;
        }
    }
}
