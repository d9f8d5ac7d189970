/*
 * Defines a template object whose type name "paxScreen" is handed to the base constructor, plus
 * three optional display flags.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Model.MicTemplates
{
    [DataContract(Namespace = "", Name = "TouchMicTemplatePax")]
    public class TouchMicTemplatePax : TouchMicTemplateObject
    {
        public new const string TypeName = "paxScreen";

        public TouchMicTemplatePax() : base(TypeName)
        {
        }

        /// <summary>
        /// Only a null flag is left out of serialized output; an explicit false is still written,
        /// so unset and false stay distinct.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? ShowAllFlightsAtGate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? ShowDepartures { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool? ShowArrivals { get; set; }
    }
}
