using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    /// <summary>
    /// Menu entry that links an access key to a sub-prompt; each prompt subtype is a known type.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/")]
    [KnownType(typeof(NavigationPrompt))]
    [KnownType(typeof(DataCollectionPrompt))]
    [KnownType(typeof(ImmediateActionPrompt))]
    public class NavigationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationItem"/> class.
        /// </summary>
        /// <param name="captionAudio">The caption audio.</param>
        /// <param name="subPrompt">The prompt to execute when this item is selected.</param>
        /// <param name="accessKey">The number or character the user will input to select this item.</param>
        public NavigationItem(string captionAudio, Prompt subPrompt, string accessKey)
        {
            // The access key must be non-empty; otherwise the entry could never be selected.
            if (string.IsNullOrEmpty(accessKey))
            {
                throw new ArgumentException("accessKey");
            }

            // Every entry must lead to a prompt.
            if (subPrompt == null)
            {
                throw new ArgumentNullException("subPrompt");
            }

            CaptionAudio = captionAudio;
            SubPrompt = subPrompt;
            AccessKey = accessKey;
        }

        [DataMember]
        public string AccessKey { get; private set; }

        [DataMember]
        public string CaptionAudio { get; private set; }

        [DataMember]
        public Prompt SubPrompt { get; private set; }
    }
}
