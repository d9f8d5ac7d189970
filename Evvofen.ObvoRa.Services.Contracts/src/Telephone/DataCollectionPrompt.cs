/*
 * A prompt that gathers form fields for an action id, with optional greeting audio passed to the
 * base. A null field sequence leaves Fields null rather than an empty list. Otherwise the fields
 * are copied, so later changes to the caller's collection don't reach the prompt.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class DataCollectionPrompt : Prompt
    {
        public DataCollectionPrompt(int actionId) : this(actionId, null, null) { }
        public DataCollectionPrompt(int actionId, IEnumerable<FieldType> formFields) : this(actionId, formFields, null) {}

        public DataCollectionPrompt(int actionId, IEnumerable<FieldType> formFields, string greetingAudio)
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
