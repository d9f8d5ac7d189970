/*
 * Extension methods write a tone as a "tone" element made only of attributes and read it back.
 * Unlike the other schedule loaders, LoadXml does not throw for an element with another name; it
 * returns without changing the model.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class ToneXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this Tone model)
        {
            XElement retVal = new XElement("tone");
            // The id, the enabled flag and the time are always written. The name and the take,
            // chime and zone group ids are written only when set.
            retVal.Add(new XAttribute("id", model.ID));
            retVal.Add(new XAttribute("enabled", model.IsEnabled.ToString()));
            if (model.Name != null)
                retVal.Add(new XAttribute("name", model.Name));
            if (model.TakeID.HasValue)
                retVal.Add(new XAttribute("take_id", model.TakeID));
            if (model.ChimeID.HasValue)
                retVal.Add(new XAttribute("chime_id", model.ChimeID));
            if (model.ZoneGroupID.HasValue)
                retVal.Add(new XAttribute("zone_group_id", model.ZoneGroupID));
            // Time uses TimeSpan's default constant format, for example "01:30:00" for ninety
            // minutes, which TimeSpan.TryParse in LoadXml accepts, so the span round-trips.
            retVal.Add(new XAttribute("time", model.Time.ToString()));
            return retVal;
        }
        public static void LoadXml(this Tone model, XElement el)
        {
            if (el.Name != "tone")
                return;

            // ID and Name are always assigned: a null from ReadInt gives 0 and a missing name
            // gives null, replacing earlier values. The remaining fields change only for an
            // attribute that is present, not blank and parses.
            model.ID = el.ReadInt("id") ?? 0;
            model.Name = (string?)el.Attribute("name");
            string? val = el.ReadAttributeValue("take_id");
            int take_id;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out take_id))
                model.TakeID = take_id;
            val = el.ReadAttributeValue("chime_id");
            int chime_id;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out chime_id))
                model.ChimeID = chime_id;
            val = el.ReadAttributeValue("enabled");
            bool enabled;
            // Enabled accepts "true" or "false" in any letter case, which matches the
            // "True"/"False" that BuildXml writes.
            if (!string.IsNullOrWhiteSpace(val) && bool.TryParse(val, out enabled))
                model.IsEnabled = enabled;
            val = el.ReadAttributeValue("zone_group_id");
            int zone_group_id;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out zone_group_id))
                model.ZoneGroupID = zone_group_id;
            val = el.ReadAttributeValue("time");
            TimeSpan time;
            if (!string.IsNullOrWhiteSpace(val) && TimeSpan.TryParse(val, out time))
                model.Time = time;
        }
        #endregion
    }
}
