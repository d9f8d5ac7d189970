/*
 * Maps a RemoteZoneGroup to a RemoteZG element with optional SystemID, RemoteZGID and Description
 * attributes. Each attribute is written only when its property is set, and LoadXml copies back
 * only the attributes that yield a value, so absent ones leave the model as it was.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class RemoteZoneGroupXmlSerializer : ObvoRaXmlSerializer<RemoteZoneGroup>
    {
        #region Build and Load Xml
        public RemoteZoneGroupXmlSerializer(RemoteZoneGroup remModel)
            :base(remModel)
        {

        }

        public override XElement BuildXml()
        {
            var remZgEl = new XElement("RemoteZG");
            if (Model.SystemNumber.HasValue)
            {
                remZgEl.Add(new XAttribute("SystemID", Model.SystemNumber));
            }
            if (Model.ZoneGroupID.HasValue)
            {
                remZgEl.Add(new XAttribute("RemoteZGID", Model.ZoneGroupID));
            }
            // Description holds the model's Name; a whitespace-only name is not written, while
            // LoadXml accepts any attribute text, including blanks.
            if (!string.IsNullOrWhiteSpace(Model.Name))
            {
                remZgEl.Add(new XAttribute("Description", Model.Name));
            }
            return remZgEl;
        }

        public override void LoadXml(XElement el)
        {
            var systemID = el.ReadInt("SystemID");
            if (systemID.HasValue)
            {
                this.Model.SystemNumber = systemID;
            }

            var remZgID = el.ReadInt("RemoteZGID");
            if (remZgID.HasValue)
            {
                this.Model.ZoneGroupID = remZgID;
            }
            var name = el.Attribute("Description");
            if (name != null)
            {
                this.Model.Name = name.Value;
            }
        }

        #endregion
    }
}
