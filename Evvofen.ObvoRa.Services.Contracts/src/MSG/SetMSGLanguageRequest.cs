using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    /// <summary>
    /// Sets the language an MSG announcement plays in.
    /// </summary>
    [DataContract(Namespace = "http://zendeza.com/")]
    public class SetMSGLanguageRequest : MSGRequest
    {
        [DataMember]
        public string Language { get; private set; }

        public SetMSGLanguageRequest(int announcementId, string language)
            : base(announcementId)
        {
            this.Language = language;
        }
    }
}
