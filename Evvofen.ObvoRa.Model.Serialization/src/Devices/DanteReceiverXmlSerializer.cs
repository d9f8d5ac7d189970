/*
 * Converts a DanteReceiver to and from a Receiver element that holds a required integer Number and
 * an optional Name.
 */
using Evvofen.ObvoRa.Model.Devices;
using System;
using System.Xml.Linq;


namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    public class DanteReceiverXmlSerializer : ObvoRaXmlSerializer<DanteReceiver>
    {
        public override XElement BuildXml()
        {
            var xml = new XElement("Receiver");
            xml.Add(new XAttribute("Number", this.Model.Number));
            if (this.Model.Name != null)
                xml.Add(new XAttribute("Name", this.Model.Name));
            return xml;
        }

        public override void LoadXml(XElement el)
        {
            if (el.Name != "Receiver")
                throw new ArgumentException("Incorrect node name", nameof(el));

            var number_attr = el.Attribute("Number");
            int number;
            // A missing Number attribute, or one int.TryParse rejects such as Number="A1", throws
            // ArgumentException; Number="3" sets Model.Number to 3.
            if (number_attr == null || !int.TryParse(number_attr.Value, out number))
                throw new ArgumentException("Must provide Number attribute", nameof(el));

            Model.Number = number;
            var name_attr = el.Attribute("Name");
            // A missing Name attribute clears any existing Name to null.
            Model.Name = name_attr?.Value;
        }

        public DanteReceiverXmlSerializer(DanteReceiver model) : base(model) { }
    }
}
