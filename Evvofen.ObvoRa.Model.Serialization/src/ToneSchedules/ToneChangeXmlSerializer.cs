/*
 * Extension methods map a tone change to a "tone_change" element made only of attributes, and
 * parse it back. The action is always written. Each nullable field is written only when it has a
 * value, and it is set only when its attribute is present, not blank and parses. Absent values
 * therefore keep whatever the model already held.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class ToneChangeXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this ToneChange model)
        {
            XElement retVal = new XElement("tone_change");
            // The action is stored as its enum member name and read back with Enum.TryParse.
            // Without the ignoreCase flag, TryParse matches names case-sensitively, and it also
            // accepts numeric strings.
            retVal.Add(new XAttribute("action", model.Action.ToString()));
            if (model.IsEnabled.HasValue)
                retVal.Add(new XAttribute("enabled", model.IsEnabled.ToString()));
            if (model.ToneID.HasValue)
                retVal.Add(new XAttribute("tone_id", model.ToneID.ToString()));
            // Time uses TimeSpan's default format, so one hour thirty minutes becomes "01:30:00",
            // which TimeSpan.TryParse reads back as the same span.
            if (model.Time.HasValue)
                retVal.Add(new XAttribute("time", model.Time.ToString()));
            if (model.TakeID.HasValue)
                retVal.Add(new XAttribute("take_id", model.TakeID.ToString()));
            if (model.ChimeID.HasValue)
                retVal.Add(new XAttribute("chime_id", model.ChimeID.ToString()));
            if (model.ZoneGroupID.HasValue)
                retVal.Add(new XAttribute("zone_group_id", model.ZoneGroupID.ToString()));
            return retVal;
        }
        public static void LoadXml(this ToneChange model, XElement el)
        {
            // Any element name other than "tone_change" throws ArgumentException.
            if (el.Name != "tone_change")
                throw new ArgumentException("ipAddress must not be null", nameof(el));

            string? val = el.ReadAttributeValue("action");
            ToneChangeActions action;
            if (val != null && Enum.TryParse(val, out action))
            {
                model.Action = action;
            }
            val = el.ReadAttributeValue("tone_id");
            int toneId;
            // Blank or whitespace-only values are skipped before parsing, so tone_id=" " leaves
            // ToneID as it was instead of being treated as a failed number.
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out toneId))
                model.ToneID = toneId;
            val = el.ReadAttributeValue("time");
            TimeSpan time;
            if (!string.IsNullOrWhiteSpace(val) && TimeSpan.TryParse(val, out time))
                model.Time = time;
            val = el.ReadAttributeValue("take_id");
            int takeID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out takeID))
                model.TakeID = takeID;
            val = el.ReadAttributeValue("chime_id");
            int chimeID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out chimeID))
                model.ChimeID = chimeID;
            val = el.ReadAttributeValue("zone_group_id");
            int zoneGroupID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out zoneGroupID))
                model.ZoneGroupID = zoneGroupID;
            val = el.ReadAttributeValue("enabled");
            bool isEnabled;
            // Enabled accepts "true" or "false" in any letter case, which matches the
            // "True"/"False" that BuildXml writes.
            if (!string.IsNullOrWhiteSpace(val) && bool.TryParse(val, out isEnabled))
                model.IsEnabled = isEnabled;
        }
        #endregion
    }
}
