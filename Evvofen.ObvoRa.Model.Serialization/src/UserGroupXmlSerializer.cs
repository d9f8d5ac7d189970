/*
 * Converts a UserGroup to a company element that carries its id as an attribute and its name and
 * abbreviation as child elements, each holding the text in a value attribute beside instance="1".
 * LoadXml reverses this on the existing Model and leaves any property unchanged when its attribute
 * or child is missing.
 */
using Evvofen.ObvoRa.Model;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class UserGroupXmlSerializer : ObvoRaXmlSerializer<UserGroup>
    {
        public UserGroupXmlSerializer(UserGroup model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            XElement mxel = new XElement("company");
            XAttribute tatt = new XAttribute("id", Model.ID);
            mxel.Add(tatt);
            if (Model.Name != null)
            {
                XElement txel = new XElement("name");
                // The instance attribute is always 1 and LoadXml never reads it back.
                tatt = new XAttribute("instance", 1);
                txel.Add(tatt);
                tatt = new XAttribute("value", Model.Name);
                txel.Add(tatt);
                mxel.Add(txel);
            }
            if (Model.Abbreviation != null)
            {
                XElement txel = new XElement("abbreviation");
                tatt = new XAttribute("instance", 1);
                txel.Add(tatt);
                tatt = new XAttribute("value", Model.Abbreviation);
                txel.Add(tatt);
                mxel.Add(txel);
            }
            return mxel;
        }

        public override void LoadXml(XElement el)
        {
            XAttribute id = el.Attribute("id");
            if (id != null)
            {
                // Int32.Parse throws on text that is not an integer instead of skipping it.
                Model.ID = Int32.Parse(id.Value);
            }

            // Descendants searches at any depth, so a name element nested deeper also counts, and
            // the first one in document order wins; a name without a value attribute changes
            // nothing.
            if (el.Descendants("name").Any())
            {
                XAttribute name = el.Descendants("name").ElementAt(0).Attribute("value");
                if (name != null)
                {
                    Model.Name = name.Value;
                }
            }
            if (el.Descendants("abbreviation").Any())
            {
                XAttribute abbrev = el.Descendants("abbreviation").ElementAt(0).Attribute("value");
                if (abbrev != null)
                {
                    Model.Abbreviation = abbrev.Value;
                }
            }
        }
    }
}
