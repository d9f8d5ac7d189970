/*
 * Serializes a touch mic template zone picker on top of a TouchMicTemplateObjectXmlSerializer that
 * wraps the same model. BuildXml extends that helper's element with a header, comma-separated zone
 * group and zone ID lists, the destination type and multiselect. It also adds zg_names,
 * access_codes and zone_names child lists. LoadXml runs the helper first, then sets each field
 * only when its attribute or child element exists, so anything absent keeps the model's current
 * value.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateZonePickerXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateZonePicker>
    {
        /// <summary>
        /// Created once in the constructor over the same model instance, so both serializers read
        /// and write one object.
        /// </summary>
        private TouchMicTemplateObjectXmlSerializer<TouchMicTemplateZonePicker> ObjectSerializer { get; }

        public override XElement BuildXml()
        {
            var el = ObjectSerializer.BuildXml();

            if (Model.HeaderText != null)
                el.Add(new XAttribute("header", Model.HeaderText));

            // A null list writes nothing. An empty list writes an empty attribute, which LoadXml
            // splits back into an empty list.
            if (Model.ZoneGroupIDs != null)
                el.Add(new XAttribute("zonegroups_csv", string.Join(",", Model.ZoneGroupIDs)));

            if (Model.ZoneIDs != null)
                el.Add(new XAttribute("zoneids_csv", string.Join(",", Model.ZoneIDs)));

            if (Model.DestinationType.HasValue)
                el.Add(new XAttribute("destination_type", Model.DestinationType));
            
            // Always written, unlike the nullable fields around it.
            el.Add(new XAttribute("multiselect", Model.MultiSelect));

            if (Model.ZoneGroupNames != null)
            {
                var zgnames = new XElement("zg_names");
                foreach (var zg in Model.ZoneGroupNames)
                {
                    zgnames.Add(new XElement("zg_name", zg));
                }
                el.Add(zgnames);
            }

            if (Model.AccessCodes != null)
            {
                var accessCodes = new XElement("access_codes");
                foreach (var zg in Model.AccessCodes)
                {
                    accessCodes.Add(new XElement("code", zg));
                }
                el.Add(accessCodes);
            }

            if (Model.ZoneNames != null)
            {
                var znames = new XElement("zone_names");
                foreach (var zg in Model.ZoneNames)
                {
                    znames.Add(new XElement("zone_name", zg));
                }
                el.Add(znames);
            }

            return el;
        }

        public TouchMicTemplateZonePickerXmlSerializer(TouchMicTemplateZonePicker model) : base(model)
        {
            ObjectSerializer = new TouchMicTemplateObjectXmlSerializer<TouchMicTemplateZonePicker>(model);
        }

        public sealed override void LoadXml(XElement el)
        {
            // must do first
            ObjectSerializer.LoadXml(el);

            var xattrHeader = el.Attribute("header");
            if (xattrHeader != null)
                this.Model.HeaderText = xattrHeader.Value;

            var xattrZoneGroupIDs = el.Attribute("zonegroups_csv");
            if (xattrZoneGroupIDs != null)
                this.Model.ZoneGroupIDs = xattrZoneGroupIDs.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s =>
                {
                    int i;
                    if (!string.IsNullOrWhiteSpace(s) && int.TryParse(s, out i))
                        return i;
                    return 0;
                }).ToList();

            var xattrZoneIDs = el.Attribute("zoneids_csv");
            if (xattrZoneIDs != null)
                this.Model.ZoneIDs = xattrZoneIDs.Value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

            var xattrDestinationType = el.Attribute("destination_type");
            DestinationType destinationType;
            // The name is matched ignoring case. An unknown name leaves DestinationType as it was.
            if (xattrDestinationType != null && Enum.TryParse(xattrDestinationType.Value, true, out destinationType))
                this.Model.DestinationType = destinationType;
            
            var xelZgNames = el.Element("zg_names");
            // An empty zg_names element yields an empty list. Without the element the previous
            // list stays.
            if (xelZgNames != null)
                this.Model.ZoneGroupNames = xelZgNames.Elements("zg_name").Select((XElement zg) => zg.Value).ToList();

            var xelZoneNames = el.Element("zone_names");
            if (xelZoneNames != null)
                this.Model.ZoneNames = xelZoneNames.Elements("zone_name").Select((XElement z) => z.Value).ToList();

            var xelAccessCodes = el.Element("access_codes");
            if (xelAccessCodes != null)
                this.Model.AccessCodes = xelAccessCodes.Elements("code").Select((XElement c) =>
                {
                    int code;
                    return int.TryParse(c.Value, out code) ? code : 0;
                }).ToList();

            // If the read yields null, the model's existing MultiSelect value stays.
            this.Model.MultiSelect = el.ReadBool("multiselect") ?? Model.MultiSelect;
        }
    }
}
