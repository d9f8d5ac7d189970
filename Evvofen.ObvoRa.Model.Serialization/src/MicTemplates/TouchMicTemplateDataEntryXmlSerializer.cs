/*
 * Converts a data entry object by extending the shared template-object element with an
 * always-written is_numeric flag and an optional prompt. Loading lets the shared serializer read
 * first, then applies the two extra attributes to the same model.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateDataEntryXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateDataEntry>
    {
        private TouchMicTemplateObjectXmlSerializer<TouchMicTemplateDataEntry> ObjectSerializer { get; }

        public TouchMicTemplateDataEntryXmlSerializer(TouchMicTemplateDataEntry model) 
            : base(model) 
        {
            ObjectSerializer = new TouchMicTemplateObjectXmlSerializer<TouchMicTemplateDataEntry>(model);
        }

        public override XElement BuildXml()
        {
            var el = ObjectSerializer.BuildXml();

            el.Add(new XAttribute("is_numeric", Model.IsNumeric));

            if (!string.IsNullOrWhiteSpace(Model.Prompt))
                el.Add(new XAttribute("prompt", Model.Prompt));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            ObjectSerializer.LoadXml(el);

            // The flag is touched only when the attribute exists; a null result from ReadBool then
            // sets IsNumeric to false rather than keeping the old value.
            if(el.Attribute("is_numeric") != null)
                Model.IsNumeric = el.ReadBool("is_numeric") ?? default;

            var numericSetAttribute = el.Attribute("prompt");

            if (numericSetAttribute != null)
                Model.Prompt = numericSetAttribute.Value;
        }
    }
}
