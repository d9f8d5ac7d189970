/*
 * Converts a GlobalAction to and from a "global_action" element with ID, ActionID and an optional
 * Description attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class GlobalActionXmlSerializer : ObvoRaXmlSerializer<GlobalAction>
    {
        public GlobalActionXmlSerializer(GlobalAction model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            var root = new XElement("global_action");

            root.Add(new XAttribute("ID", Model.ID));
            root.Add(new XAttribute("ActionID", Model.ActionID));
            // Description is omitted when null. On load, a missing Description attribute converts
            // back to null.
            if (Model.Description != null) root.Add(new XAttribute("Description", Model.Description));

            return root;
        }

        public override void LoadXml(XElement el)
        {
            // Only the local name is checked, so a namespace prefix is ignored. Any other element
            // name throws ArgumentException before the model changes.
            if (el.Name.LocalName != "global_action")
                throw new ArgumentException("Improper node name", nameof(el));

            // A missing or unreadable ID or ActionID becomes 0.
            Model.ID = el.ReadInt("ID").GetValueOrDefault();
            Model.ActionID = el.ReadInt("ActionID").GetValueOrDefault();
            Model.Description = (string)el.Attribute("Description");
        }
    }
}
