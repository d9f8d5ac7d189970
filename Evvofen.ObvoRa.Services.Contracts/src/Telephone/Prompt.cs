/*
 * Abstract base for the three prompt kinds. It declares them as known types so that a Prompt
 * member can carry any of them. Description is set only after construction.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://vendor.example/")]
    [KnownType(typeof(ImmediateActionPrompt))]
    [KnownType(typeof(DataCollectionPrompt))]
    [KnownType(typeof(NavigationPrompt))]
    public abstract class Prompt
    {
        protected Prompt(string greetingAudio)
        {
            GreetingAudio = greetingAudio;
        }

        [DataMember]
        public string GreetingAudio { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
