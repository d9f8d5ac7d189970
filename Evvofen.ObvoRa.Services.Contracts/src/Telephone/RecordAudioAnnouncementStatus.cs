/*
 * Reports the status of a recording announcement, adding the target file name, a maximum length in
 * seconds and the audio format to the fields of AnnouncementStatus.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class RecordAudioAnnouncementStatus : AnnouncementStatus
    {
        /// <summary>
        /// Reads Code and HelpfulMessage from status while calling the base, so a null status
        /// throws NullReferenceException before the body runs; the format defaults are sample rate
        /// 16000, sample size 16 and one channel.
        /// </summary>
        public RecordAudioAnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes type, string recordFilename, int maxRecordSeconds, int sampleRate = 16000, int sampleSize = 16, int numChannels = 1) : base(announcementId, status.Code, status.HelpfulMessage, type)
        {
            RecordFilename = recordFilename;
            MaxRecordSeconds = maxRecordSeconds;
            RecordSampleRate = sampleRate;
            RecordSampleSize = sampleSize;
            RecordNumChannels = numChannels;
        }

        [DataMember]
        public string RecordFilename { get; private set; }
        [DataMember]
        public int MaxRecordSeconds { get; private set; }
        [DataMember]
        public int RecordSampleRate { get; private set; }
        [DataMember]
        public int RecordSampleSize { get; private set; }
        [DataMember]
        public int RecordNumChannels { get; private set; }
    }
}
