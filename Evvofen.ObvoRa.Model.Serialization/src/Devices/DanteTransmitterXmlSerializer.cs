/*
 * Converts a DanteTransmitter to and from a Transmitter element in the same shape as a receiver:
 * Number is always written and is required on load, while Name is written only when it is not
 * null.
 */
using Evvofen.ObvoRa.Model.Devices;
using System;
using System.Xml.Linq;


namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    public class DanteTransmitterXmlSerializer : ObvoRaXmlSerializer<DanteTransmitter>
    {
        public DanteTransmitterXmlSerializer(DanteTransmitter model) : base(model) { }

        public override XElement BuildXml()
        {
            var xml = new XElement("Transmitter");
            xml.Add(new XAttribute("Number", this.Model.Number));
            if (this.Model.Name != null)
                xml.Add(new XAttribute("Name", this.Model.Name));
            return xml;
        }

        public override void LoadXml(XElement el)
        {
            if (el.Name != "Transmitter")
                throw new ArgumentException("Invalid node type", nameof(el));

            var number_attr = el.Attribute("Number");
            int number;
            // Number must parse with int.TryParse, so "2" loads as 2, while an absent or
            // non-numeric value throws ArgumentException.
            if (number_attr == null || !int.TryParse(number_attr.Value, out number))
                throw new ArgumentException("Must provide Number attribute", nameof(el));
            this.Model.Number = number;
            // An absent Name sets Model.Name to null, overwriting any earlier value.
            this.Model.Name = el.Attribute("Name")?.Value;
        }
    }
}
