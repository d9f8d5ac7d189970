/*
 * Extends the general message with a set of input fields, so a message code and description travel
 * together with their fields.
 */
namespace Evvofen.Services.FAS.Desktop
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Evvofen.ObvoRa.Services.Contracts.FAS.Desktop;

    [DataContract(Namespace = "http://vendor.example/")]
    public class GeneralMessageWithFields : GeneralMessage
    {
        public GeneralMessageWithFields(string code, string description, IEnumerable<FASInputField> fasInputFields)
            : base(code, description)
        {
            Code = code;
            Description = description;
            // Stores the sequence as passed, without copying it or checking it for null.
            FasInputFields = fasInputFields;
        }

        [DataMember]
        public IEnumerable<FASInputField> FasInputFields { get; set; }
    }
}
