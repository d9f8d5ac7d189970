/*
 * Converts a scroll item model to and from a "scroll_item" element holding up to three optional
 * attributes. BuildXml writes each attribute only when its value is set. LoadXml copies back only
 * the attributes that are present and, for the two integers, parse, so values left unset stay
 * unset.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class Mic528ScrollItemXmlSerializer : ObvoRaXmlSerializer<Mic528ScrollItem>
    {
        public Mic528ScrollItemXmlSerializer(Mic528ScrollItem model) : base(model) { }

        public override XElement BuildXml()
        {
            XElement el = new XElement("scroll_item");

            if (Model.Text != null)
                el.Add(new XAttribute("text", Model.Text));
            if (Model.ItemActionID.HasValue)
                el.Add(new XAttribute("item_action", Model.ItemActionID));
            if (Model.EntryCode.HasValue)
                el.Add(new XAttribute("entry_code", Model.EntryCode.ToString()));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            XAttribute textAttribute = el.Attribute("text");
            if (textAttribute != null)
                Model.Text = textAttribute.Value;

            XAttribute itemActionIDAttribute = el.Attribute("item_action");
            // A missing or non-numeric value, such as "abc" or "3.5", fails TryParse and leaves
            // ItemActionID as it was rather than clearing it.
            if (itemActionIDAttribute != null && int.TryParse(itemActionIDAttribute.Value, out int itemAction))
                Model.ItemActionID = itemAction;

            XAttribute entryCodeAttribute = el.Attribute("entry_code");
            if (entryCodeAttribute != null && int.TryParse(entryCodeAttribute.Value, out int entryCode))
                Model.EntryCode = entryCode;
        }
    }
}
