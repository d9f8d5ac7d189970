/*
 * Carries text and a voice name for an MSG request, with the announcement id kept by the
 * MSGRequest base; neither constructor checks the strings, so null text or voice is stored as
 * given.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class GenerateTTSRequest : MSGRequest
    {
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public string VoiceName { get; set; }
        [DataMember]
        public int PlayCount { get; set; }

        public GenerateTTSRequest(int announcementId, string text, string voiceName) : base(announcementId) 
        {
            this.Text = text;
            this.VoiceName = voiceName;
            // Without a playCount argument the request gets a count of 1.
            this.PlayCount = 1;
        }

        public GenerateTTSRequest(int announcementId, string text, string voiceName, int playCount) : base(announcementId) 
        {
            this.Text = text;
            this.VoiceName = voiceName;
            this.PlayCount = playCount;
        }
    }
}
