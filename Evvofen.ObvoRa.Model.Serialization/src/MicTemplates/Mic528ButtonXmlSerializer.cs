/*
 * Converts a button model to and from a "button" XML element, covering its id, two captions,
 * logout flag, background and text colour ids, button action id, entry code and an optional nested
 * scroll box. LoadXml fills the base serializer's Model field by field and hands any "scroll_box"
 * child to a scroll box serializer built around a new model. BuildXml works in the opposite
 * direction and appends the scroll box as the last child. Values that are absent or fail to parse
 * generally leave the model's current value in place, so loading onto a used model only changes
 * what the XML supplies.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class Mic528ButtonXmlSerializer : ObvoRaXmlSerializer<Mic528Button>
    {
        public override void LoadXml(XElement el)
        {
            // The id does not keep its old value: an absent attribute and text such as "abc" both
            // give ID = -1, while "7" gives 7.
            XAttribute? id = el.Attribute("id");
            this.Model.ID =
                id != null && int.TryParse(id.Value, out var iid)
                    ? iid
                    : -1;

            // Captions are copied as raw element text, so an empty element gives an empty string,
            // not null.
            XElement caption1 = el.Element("caption1");
            if (caption1 != null)
            {
                this.Model.Caption1 = caption1.Value;
            }

            // The caption1 variable is reused here for the "caption2" element.
            caption1 = el.Element("caption2");
            if (caption1 != null)
            {
                this.Model.Caption2 = caption1.Value;
            }

            XElement logout = el.Element("logout");
            // bool.TryParse accepts "true" or "false" in any letter case, which matches the
            // "True"/"False" that BuildXml writes; any other text leaves IsLogout unchanged.
            if (logout != null && bool.TryParse(logout.Value, out var logoutValue))
            {
                this.Model.IsLogout = logoutValue;
            }

            XElement bgColor = el.Element("bg_color");
            if (bgColor != null)
            {
                // Colour ids live in an "id" attribute of the child element, not in its text, so a
                // bg_color element with id="4" sets BackgroundColorID to 4.
                XAttribute? bgColorAttr = bgColor.Attribute("id");
                if (bgColorAttr != null && int.TryParse(bgColorAttr.Value, out var bgColorValue))
                {
                    this.Model.BackgroundColorID = bgColorValue;
                }
            }

            bgColor = el.Element("text_color");
            if (bgColor != null)
            {
                XAttribute? bgColorAttr = bgColor.Attribute("id");
                if (bgColorAttr != null && int.TryParse(bgColorAttr.Value, out var bgColorValue))
                {
                    this.Model.TextColorID = bgColorValue;
                }
            }

            XElement? scrollbarElement = el.Element("scroll_box");
            if (scrollbarElement != null)
            {
                // A new scroll box replaces any existing one before loading, so settings from an
                // earlier ScrollBox never mix with the loaded ones.
                this.Model.ScrollBox = new Mic528ScrollBox();
                Mic528ScrollBoxXmlSerializer scrollBoxSerializer =
                    new Mic528ScrollBoxXmlSerializer(this.Model.ScrollBox);
                scrollBoxSerializer.LoadXml(scrollbarElement);
            }
            // The null-conditional chain covers both a missing "button_action" element and a
            // missing id attribute on it.
            XAttribute? buttonActionAttr = el.Element("button_action")?.Attribute("id");
            if (buttonActionAttr != null &&
                int.TryParse(buttonActionAttr.Value, out var buttonActionValue))
            {
                this.Model.ButtonActionID = buttonActionValue;
            }

            // load entry code
            XAttribute? entryCodeAttr = el.Attribute("entry_code");
            // Unlike the colour and action ids, the entry code is an attribute on the button
            // element itself.
            if (entryCodeAttr != null && int.TryParse(entryCodeAttr.Value, out int entryCodeValue))
            {
                this.Model.EntryCode = entryCodeValue;
            }
        }

        public override XElement BuildXml()
        {
            XElement retVal = new XElement("button");
            // The id and the logout flag are written unconditionally. Every value below is written
            // only when it is not null, so a null property produces no node, and LoadXml then
            // leaves that property as it was.
            retVal.Add(new XAttribute("id", this.Model.ID.ToString()));

            XElement logout = new XElement("logout") { Value = this.Model.IsLogout.ToString() };
            retVal.Add(logout);
            if (this.Model.Caption1 != null)
            {
                XElement caption1 = new XElement("caption1") { Value = this.Model.Caption1 };
                retVal.Add(caption1);
            }

            if (this.Model.Caption2 != null)
            {
                XElement caption2 = new XElement("caption2") { Value = this.Model.Caption2 };
                retVal.Add(caption2);
            }

            if (this.Model.BackgroundColorID != null)
            {
                XElement bgColor = new XElement("bg_color");
                bgColor.Add(new XAttribute("id", this.Model.BackgroundColorID));
                retVal.Add(bgColor);
            }

            if (this.Model.TextColorID != null)
            {
                XElement bgColor = new XElement("text_color");
                bgColor.Add(new XAttribute("id", this.Model.TextColorID));
                retVal.Add(bgColor);
            }

            if (this.Model.ButtonActionID != null)
            {
                XElement buttonAction = new XElement("button_action");
                buttonAction.Add(new XAttribute("id", this.Model.ButtonActionID));
                retVal.Add(buttonAction);
            }

            // entry code
            if (this.Model.EntryCode != null)
            {
                // The entry code is added as an attribute after the child elements. XML attribute
                // order does not depend on element order, so LoadXml still finds it.
                XAttribute entryCodeAttr = new XAttribute("entry_code", this.Model.EntryCode.ToString());
                retVal.Add(entryCodeAttr);
            }

            if (this.Model.ScrollBox != null)
            {
                // The nested scroll box is built by its own serializer and is always the final
                // child.
                XElement scrollBox =
                    new Mic528ScrollBoxXmlSerializer(this.Model!.ScrollBox).BuildXml();
                retVal.Add(scrollBox);
            }
            return retVal;
        }

        public Mic528ButtonXmlSerializer(Mic528Button model) : base(model)
        {
        }
    }
}
