/*
 * One selectable choice for an input field, pairing a code with its value.
 */
namespace Evvofen.Services.FAS.Desktop
{
    using System.Runtime.Serialization;

    public class FASInputFieldValue
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
