/*
 * Maps a ZoneGroup to a zonegroup element and back. The id is an attribute, and the description
 * and assigned zone numbers are child value elements, with the numbers joined by commas. Each
 * remote zone group is handled by RemoteZoneGroupXmlSerializer as a nested element.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class ZoneGroupXmlSerializer : ObvoRaXmlSerializer<ZoneGroup>
    {
        public ZoneGroupXmlSerializer(ZoneGroup model) : base(model)
        {
        }

        public override void LoadXml(XElement el)
        {
            // Without a parseable id, LoadXml returns before touching the model and leaves every
            // field as it was.
            var id = el.ReadUint("id");
            if (id == null)
            {
                return;
            }

            // The cast narrows uint to ushort, so only ids up to 65535 come through unchanged.
            Model.ID = (ushort)id.Value;
            Model.Description = (string)el.ReadValueString("Desc", "value");
            var assignedZoneIDs = (string)el.ReadValueString("zoneID", "value");
            if (!string.IsNullOrEmpty(assignedZoneIDs))
            {
                var zoneIDs = new List<int>();
                // Entries that do not parse are skipped: "3,x, 5" gives 3 and 5, because
                // int.TryParse tolerates the space before 5.
                foreach (var idStr in assignedZoneIDs.Split(new char[]{','}))
                {
                    if (int.TryParse(idStr, out var id1))
                    {
                        zoneIDs.Add(id1);
                    }
                }
                Model.ZoneNumbers = zoneIDs;
            }

            var remote = new List<RemoteZoneGroup>();
            // Descendants searches every depth, so RemoteZG elements nested inside other children
            // are loaded too.
            foreach (var rzg in el.Descendants("RemoteZG"))
            {
                var rzge = new RemoteZoneGroup();
                var srz = new RemoteZoneGroupXmlSerializer(rzge);
                srz.LoadXml(rzg);
                remote.Add(rzge);
            }

            if (remote.Count > 0)
            {
                Model.RemoteZoneGroups = remote;
            }

        }


        public override XElement BuildXml()
        {

            var sw = new StringWriter();
            var xtw = XmlWriter.Create(sw);

            xtw.WriteStartElement("zonegroup");
            xtw.WriteAttributeString("id", Model.ID.ToString(CultureInfo.InvariantCulture));
            xtw.WriteInstanceValueString("Desc", null, Model.Description);
            if (Model.ZoneNumbers != null)
            {
                const char delim = ',';
                // Each number is followed by a comma and the last comma is then trimmed, so [3, 5]
                // builds "3,5," and ends as "3,5". An empty list gives an empty string, which
                // WriteInstanceValueString skips, and LoadXml then leaves ZoneNumbers untouched.
                var assignedZones = Model.ZoneNumbers.Aggregate(string.Empty, (current, zoneNum) => current + zoneNum.ToString(CultureInfo.InvariantCulture) + delim);

                if (assignedZones != string.Empty)
                {
                    assignedZones = assignedZones.Substring(0, assignedZones.Length - 1);
                }

                xtw.WriteInstanceValueString("zoneID", null, assignedZones);
            }

            if (Model.RemoteZoneGroups != null)
            {
                foreach (var remote in Model.RemoteZoneGroups)
                {
                    var ap = new RemoteZoneGroupXmlSerializer(remote);
                    xtw.WriteRaw(ap.BuildXml().ToString());
                }
            }

            xtw.WriteEndElement(); // </zonegroup>
            xtw.Close();
            sw.Close();

            return XElement.Parse(sw.ToString());
        }
    }
}
