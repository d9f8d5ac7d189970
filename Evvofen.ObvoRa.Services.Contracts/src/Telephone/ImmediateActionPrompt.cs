/*
 * A prompt tied to an action id with optional form fields and greeting audio; its constructors
 * follow the same chain as the data-collection prompt. When formFields is null, Fields stays null,
 * so readers must check it. A non-null sequence is copied into a new list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class ImmediateActionPrompt : Prompt
    {
        public ImmediateActionPrompt(int actionId) : this(actionId, null, null) { }

        public ImmediateActionPrompt(int actionId, IEnumerable<FieldType> formFields) : this(actionId, formFields, null) { }

        public ImmediateActionPrompt(int actionId, IEnumerable<FieldType> formFields, string greetingAudio)
          : base(greetingAudio)
        {
            ActionId = actionId;
            if (formFields != null)
            {
                Fields = new List<FieldType>(formFields);
            }
        }

        [DataMember]
        public int ActionId { get; private set; }

        [DataMember]
        public List<FieldType> Fields { get; private set; }
    }
}
