/*
 * Converts an Event to and from an "event" element. The element carries the id as an attribute,
 * and the other fields go through the WriteInstanceValueString and ReadValueString helpers,
 * reading each field's "value". Action IDs travel as one comma-separated string.
 */
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class EventXmlSerializer : ObvoRaXmlSerializer<Event>
    {
        public EventXmlSerializer(Event evtModel) : base(evtModel)
        {
        }

        public override XElement BuildXml()
        {
            // The element is written through an XmlWriter into a string and then parsed back into
            // an XElement. The writer must be closed before the string is read, or the output may
            // be incomplete.
            StringWriter sw = new StringWriter();
            XmlWriter xw = XmlWriter.Create(sw);

            xw.WriteStartElement("event");
            xw.WriteAttributeString("id", Model.ID.ToString());
            xw.WriteInstanceValueString("Desc", null, Model.Description);
            if (Model.ActionIDs != null)
            {
                // IDs are sorted ascending before they are joined, so {5, 2, 9} is written as
                // "2,5,9".
                xw.WriteInstanceValueString("actionID", null, string.Join(",", Model.ActionIDs.OrderBy(i => i)));
            }
            xw.WriteInstanceValueString("show_on_paging_console", null, Model.ShowOnPagingConsole.ToString());
            xw.WriteInstanceValueString("requires_acknowledgement", null, Model.RequiresAcknowledgement.ToString());
            xw.WriteInstanceValueString("filename", null, Model.FileName);
            xw.WriteEndElement();
            xw.Close();
            return XElement.Parse(sw.ToString());
        }

        public override void LoadXml(XElement el)
        {
            // A missing or unreadable id becomes 0.
            Model.ID = el.ReadInt("id").GetValueOrDefault();
            Model.Description = (string)el.ReadValueString("Desc", "value");

            string actionIDs = (string)el.ReadValueString("actionID", "value") ?? string.Empty;
            // When the list is empty or missing, ActionIDs is left unchanged rather than cleared.
            if (!string.IsNullOrWhiteSpace(actionIDs))
            {
                Model.ActionIDs = actionIDs
                .Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(s =>
                    {
                        if (string.IsNullOrWhiteSpace(s)) return (int?)null;
                        // Entries that are not integers are dropped: "3,x,7" becomes [3, 7].
                        // Surrounding spaces are accepted by int.TryParse, so " 4" becomes 4.
                        if (int.TryParse(s, out int val)) return val;
                        return null;
                    })
                    .Where(i => i != null)
                    .Select(i => i.Value)
                    .ToList();
            }

            Model.FileName = (string)el.ReadValueString("filename", "value");
            // A flag that is missing or unreadable is loaded as false.
            Model.ShowOnPagingConsole = el.ReadBool("show_on_paging_console", "value").GetValueOrDefault();
            Model.RequiresAcknowledgement = el.ReadBool("requires_acknowledgement", "value").GetValueOrDefault();
        }
    }
}
