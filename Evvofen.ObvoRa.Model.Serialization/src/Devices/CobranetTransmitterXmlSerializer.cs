/*
 * Writes a Transmitter model as a Transmitter element with ID, optional Type, Bundle and
 * NumChannels attributes, and loads that element back. Loading fills the constructor's model field
 * by field.
 */
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    public class CobranetTransmitterXmlSerializer : ObvoRaXmlSerializer<Transmitter>
    {

        public CobranetTransmitterXmlSerializer(Transmitter model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            var xel = new XElement("Transmitter");
            xel.Add(new XAttribute("ID", Model.ID));
            // A blank TypeString produces no Type attribute, so a later load does not change the
            // model's TypeString.
            if (!string.IsNullOrWhiteSpace(Model.TypeString))
                xel.Add(new XAttribute("Type", Model.TypeString));
            xel.Add(new XAttribute("Bundle", Model.Bundle));
            xel.Add(new XAttribute("NumChannels", Model.NumberOfChannels));
            return xel;
        }

        public override void LoadXml(XElement el)
        {
            var xattrID = el.Attribute("ID");
            if (xattrID != null && int.TryParse(xattrID.Value, out var iID))
                Model.ID = iID;
            
            // A present Type is taken verbatim. For ID, Bundle and NumChannels, a missing or
            // non-integer value keeps the field's current value rather than resetting it.
            var xattrType = el.Attribute("Type");
            if (xattrType != null)
                Model.TypeString = xattrType.Value;

            var xattrBundle = el.Attribute("Bundle");
            if (xattrBundle != null && int.TryParse(xattrBundle.Value, out var iBundle))
                Model.Bundle = iBundle;

            var xattrNumChannels = el.Attribute("NumChannels");
            if (xattrNumChannels != null && int.TryParse(xattrNumChannels.Value, out var iNumChannels))
                Model.NumberOfChannels = iNumChannels;
        }
    }
}
