/*
 * Holds a serializable call-flow template with an id, a root Prompt, a description and a set of
 * take strings. The KnownType entries let NavigationPrompt, DataCollectionPrompt and
 * ImmediateActionPrompt values travel through the serializer. Id and Prompt have private setters
 * and are fixed by the constructor or by deserialization, while Description and the takes are
 * publicly settable.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    [KnownType(typeof(NavigationPrompt))]
    [KnownType(typeof(DataCollectionPrompt))]
    [KnownType(typeof(ImmediateActionPrompt))]
    public class Template
    {
        [DataMember]
        public int Id { get; private set; }

        [DataMember]
        public Prompt Prompt { get; private set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Sets only Id and Prompt; Description and every take string start null.
        /// </summary>
        public Template(int id, Prompt prompt)
        {
            this.Id = id;
            this.Prompt = prompt;
        }

        [DataMember]
        public string GoodbyePromptTake { get; set; }
        [DataMember]
        public string TalkTake { get; set; }
        [DataMember]
        public string EventInitiatedTake { get; set; }
        [DataMember]
        public string InvalidEntryTake { get; set; }
        [DataMember]
        public string EnterPasswordTake { get; set; }
        [DataMember]
        public string IncorrectPasswordTake { get; set; }
        [DataMember]
        public string WaitingOnHostTake { get; set; }
        [DataMember]
        public string CannotStartAnnouncementTake { get; set; }
        [DataMember]
        public string ErrorOccurredTake { get; set; }
        [DataMember]
        public string IntercomRequestTake { get; set; }
    }
}
