/*
 * Reads and writes an EQ settings element: its device identity attributes, bypass and gain, and a
 * list of band child elements. Each band is handled by its own EQBandXmlSerializer, which fills an
 * EQBand on load and produces a band element on build. LoadXml also accepts a "response" wrapper
 * and reads the EQ element inside it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class EQXmlSerializer : ObvoRaXmlSerializer<EQ>
    {
        public override void LoadXml(XElement el)
        {
            if (el == null) return;

            if (el.Name == "response")
            {
                // A response that has no EQ child gives null here, and the next check then returns
                // without loading anything.
                el = el.Element("EQ");
            }

            if (el == null) return;

            Model.Tag = (string)el.Attribute("tag");


            // A bypass or gain that is missing or unreadable is stored as false or 0, so earlier
            // values are replaced rather than kept.
            Model.Bypass = el.ReadBool("bypass").GetValueOrDefault();
            Model.Gain = (el.ReadDouble("gain")).GetValueOrDefault();
            int? devID = el.ReadInt("devid");
            // DeviceID and ZoneID are assigned only when the attribute reads as a number;
            // otherwise the model keeps its previous values.
            if (devID.HasValue) Model.DeviceID = devID.Value;
            int? zoneID = el.ReadInt("zoneid");
            if (zoneID.HasValue) Model.ZoneID = zoneID.Value;

            var macAddress = el.Attribute("macaddress");
            if (macAddress != null)
            {
                Model.MacAddress = macAddress.Value;
            }

            var devhandle = el.Attribute("devhandle");
            if (!string.IsNullOrWhiteSpace(devhandle?.Value))
            {
                // The handle must fit an unsigned 16-bit value. For example "70000" or "abc" fails
                // the parse and leaves DeviceHandle unchanged.
                if (UInt16.TryParse(devhandle.Value, out ushort handle))
                {
                    Model.DeviceHandle = handle;
                }
            }

            var ipAddress = el.Attribute("ipaddress");
            if (ipAddress != null)
            {
                Model.IP = ipAddress.Value;
            }

            List<EQBand> bands = new List<EQBand>();

            foreach (var bandElement in el.Elements("band"))
            {
                EQBand band = new EQBand();
                EQBandXmlSerializer serializer = new EQBandXmlSerializer(band);
                serializer.LoadXml(bandElement);
                bands.Add(band);
            }

            // Bands are replaced only when at least one band element was read, so an EQ element
            // without bands keeps the model's existing list.
            if (bands.Count > 0)
                Model.Bands = bands;
        }

        public override XElement BuildXml()
        {
            var root = new XElement("EQ");
            if (!string.IsNullOrWhiteSpace(Model.Tag))
            {
                root.Add(new XAttribute("tag", Model.Tag));
            }
            // devid, zoneid, bypass and gain are always written; tag, macaddress, ipaddress and
            // devhandle are written only when set.
            root.Add(new XAttribute("devid", Model.DeviceID));
            if (Model.MacAddress != null)
            {
                root.Add(new XAttribute("macaddress", Model.MacAddress));
            }
            if (Model.IP != null)
            {
                root.Add(new XAttribute("ipaddress", Model.IP));
            }
            if (Model.DeviceHandle != null)
            {
                root.Add(new XAttribute("devhandle", Model.DeviceHandle));
            }
            root.Add(new XAttribute("zoneid", Model.ZoneID));
            root.Add(new XAttribute("bypass", Model.Bypass.ToString()));
            // The invariant culture keeps the decimal point as '.', so 1.5 is written as "1.5" and
            // not "1,5" under a comma-decimal culture.
            root.Add(new XAttribute("gain", Model.Gain.ToString(CultureInfo.InvariantCulture)));
            if (Model.Bands != null)
            {
                foreach (var band in Model.Bands)
                {
                    var bandSerializer = new EQBandXmlSerializer(band);
                    root.Add(bandSerializer.BuildXml());
                }
            }

            return root;
        }

        public EQXmlSerializer(EQ model) : base(model)
        {
        }
    }
}
