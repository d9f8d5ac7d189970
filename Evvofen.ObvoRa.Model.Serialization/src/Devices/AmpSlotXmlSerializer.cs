/*
 * Converts an AmpSlot model to an AmpSlot element and reads such an element back into the same
 * model. BuildXml writes ID, NumChannels, BackupEnabled, IsLineDriver and, when set, AmpType as
 * attributes. LoadXml overwrites the model passed to the constructor in place.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    public class AmpSlotXmlSerializer : ObvoRaXmlSerializer<AmpSlot>
    {
        public AmpSlotXmlSerializer(AmpSlot model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            var xel = new XElement("AmpSlot");
            xel.Add(new XAttribute("ID", Model.ID));
            xel.Add(new XAttribute("NumChannels", Model.NumChannels));
            xel.Add(new XAttribute("BackupEnabled", Model.BackupEnabled));
            xel.Add(new XAttribute("IsLineDriver", Model.IsLineDriver));

            // When AmpType is null no attribute is written, and LoadXml then reads the slot back
            // with a null AmpType.
            if (Model.AmpType != null)
            {
                xel.Add(new XAttribute("AmpType", Model.AmpType));
            }
            return xel;
        }


        public override void LoadXml(XElement el)
        {
            // The enum name is matched ignoring case. A missing, blank or unknown name leaves
            // null, and that null still replaces Model.AmpType at the end.
            AmpTypes? tempAmpType = null;
            var xattrAmpType = (string)el.Attribute("AmpType");
            if (!string.IsNullOrWhiteSpace(xattrAmpType) && Enum.TryParse<AmpTypes>(xattrAmpType, true, out var enumAmpType))
                tempAmpType = enumAmpType;

            var xattrID = el.Attribute("ID");
            if (xattrID != null && int.TryParse(xattrID.Value, out var iID))
                Model.ID = iID;

            // A missing or non-numeric ID leaves the model's ID unchanged. These three fields
            // instead fall back to 0 and false whenever the read yields null.
            Model.NumChannels = el.ReadInt("NumChannels") ?? default(int);
            Model.BackupEnabled = el.ReadBool("BackupEnabled") ?? default(bool);
            Model.IsLineDriver = el.ReadBool("IsLineDriver") ?? default(bool);
            Model.AmpType = tempAmpType;
        }
    }
}
