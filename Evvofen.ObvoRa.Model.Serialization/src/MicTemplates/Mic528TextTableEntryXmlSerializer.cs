/*
 * Converts a text table entry to and from a "text_entry" element with an always-written integer id
 * and an optional text attribute. On load, each attribute is applied only when present, and the id
 * only when it parses as an integer.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class Mic528TextTableEntryXmlSerializer : ObvoRaXmlSerializer<Mic528TextTableEntry>
    {
        public Mic528TextTableEntryXmlSerializer(Mic528TextTableEntry model) : base(model) { }

        public override XElement BuildXml()
        {
            XElement el = new XElement("text_entry");

            el.Add(new XAttribute("id", Model.ID));

            // A null Text writes no attribute, and loading then keeps whatever Text the target
            // model already had.
            if (Model.Text != null)
                el.Add(new XAttribute("text", Model.Text));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            XAttribute idAttribute = el.Attribute("id");

            if (idAttribute != null && int.TryParse(idAttribute.Value, out int id))
                Model.ID = id;

            XAttribute textAttribute = el.Attribute("text");

            if (textAttribute != null)
                Model.Text = textAttribute.Value;
        }
    }
}
