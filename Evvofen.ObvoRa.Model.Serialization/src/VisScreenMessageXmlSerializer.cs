/*
 * Turns a VisScreenMessage model into a VisScreenMessage element and back. BuildXml puts the ID on
 * the root as an attribute and writes every other field as its own child element, with the text in
 * that child's value attribute. LoadXml reads the same names back, so a rename must be made in
 * both methods.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class VisScreenMessageXmlSerializer : ObvoRaXmlSerializer<VisScreenMessage>
    {
        public override XElement BuildXml()
        {
            // The writer buffers its output, so it is closed before the StringWriter text is
            // parsed into the returned element.
            var sw = new StringWriter();
            var xtw = XmlWriter.Create(sw);

            xtw.WriteStartElement("VisScreenMessage");
            xtw.WriteAttributeString("ID", Model.ID.ToString(CultureInfo.InvariantCulture));

            xtw.WriteInstanceValueString("Format", null, Model.Format);
            // When Count, Priority, HoldTime or RefreshRate holds no value, ToString gives an
            // empty string, so WriteInstanceValueString writes no element and LoadXml later reads
            // the field as null.
            xtw.WriteInstanceValueString("Count", null, Model.Count.ToString());
            xtw.WriteInstanceValueString("Priority", null, Model.Priority.ToString());
            xtw.WriteInstanceValueString("HoldTime", null, Model.HoldTime.ToString());
            xtw.WriteInstanceValueString("RefreshRate", null, Model.RefreshRate.ToString());
            xtw.WriteInstanceValueString("URL", null, Model.MessageUrl);

            xtw.WriteEndElement(); // </VisScreenMessage>
            xtw.Close();
            sw.Close();

            return XElement.Parse(sw.ToString());
        }

        public override void LoadXml(XElement el)
        {
            var xId = el.ReadInt("ID");
            if (xId != null) // Ignore if ID doesn't parse as an int
            {
                Model.ID = xId.Value;
            }

            Model.Format = (string)el.ReadValueString("Format", "value");
            // A missing or unparseable child sets the field to null rather than keeping its
            // earlier value.
            Model.Count = el.ReadInt("Count", "value");
            Model.HoldTime = el.ReadInt("HoldTime", "value");
            Model.MessageUrl = (string)el.ReadValueString("URL", "value");
            Model.Priority = el.ReadInt("Priority", "value");
            Model.RefreshRate = el.ReadInt("RefreshRate", "value");
        }

        public VisScreenMessageXmlSerializer(VisScreenMessage model) : base(model)
        {
        }
    }
}
