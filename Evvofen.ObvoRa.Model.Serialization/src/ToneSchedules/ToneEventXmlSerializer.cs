/*
 * Extension methods write a tone event as a "tone_event" element made only of attributes and read
 * it back. The enabled flag and the scheduled time are always written. The template, tone, change,
 * take, chime and zone group ids are written only when they have values. Loading sets a property
 * only for an attribute that is present, not blank and parses, and leaves the others as they were
 * on the model.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class ToneEventXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this ToneEvent model)
        {
            XElement retVal = new XElement("tone_event");
            // Enabled is written without a HasValue check as "True" or "False", which
            // bool.TryParse reads back in any letter case.
            retVal.Add(new XAttribute("enabled", model.IsEnabled.ToString()));
            if (model.TemplateID.HasValue)
                retVal.Add(new XAttribute("template_id", model.TemplateID.ToString()));
            if (model.ToneID.HasValue)
                retVal.Add(new XAttribute("tone_id", model.ToneID.ToString()));
            if (model.ChangeID.HasValue)
                retVal.Add(new XAttribute("change_id", model.ChangeID.ToString()));
            // The invariant general format keeps whole seconds only. A saved time that has
            // fractions of a second therefore loads back truncated to the second, and its
            // DateTimeKind is not written.
            retVal.Add(new XAttribute("scheduled_time", model.DateAndTime.ToString(CultureInfo.InvariantCulture)));
            if (model.TakeID.HasValue)
                retVal.Add(new XAttribute("take_id", model.TakeID.ToString()));
            if (model.ChimeID.HasValue)
                retVal.Add(new XAttribute("chime_id", model.ChimeID.ToString()));
            if (model.ZoneGroupID.HasValue)
                retVal.Add(new XAttribute("zone_group_id", model.ZoneGroupID.ToString()));
            return retVal;
        }
        public static void LoadXml(this ToneEvent model, XElement el)
        {
            // Any element name other than "tone_event" throws ArgumentException.
            if (el.Name != "tone_event")
                throw new ArgumentException("ipAddress must not be null", nameof(el));
            string? val = el.ReadAttributeValue("enabled");
            bool enabled;
            if (!string.IsNullOrWhiteSpace(val) && bool.TryParse(val, out enabled))
                model.IsEnabled = enabled;
            val = el.ReadAttributeValue("template_id");
            int templateID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out templateID))
                model.TemplateID = templateID;
            val = el.ReadAttributeValue("scheduled_time");
            DateTime scheduledTime;
            // With DateTimeStyles.None, a string without an offset parses to a value of
            // unspecified kind, neither local nor UTC.
            if (!string.IsNullOrWhiteSpace(val) && DateTime.TryParse(val, CultureInfo.InvariantCulture, DateTimeStyles.None, out scheduledTime))
                model.DateAndTime = scheduledTime;
            val = el.ReadAttributeValue("tone_id");
            int toneID;
            // Each id must fit in an int. A value such as "3000000000" fails TryParse and leaves
            // the id unchanged.
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out toneID))
                model.ToneID = toneID;
            val = el.ReadAttributeValue("chime_id");
            int chimeID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out chimeID))
                model.ChimeID = chimeID;
            val = el.ReadAttributeValue("take_id");
            int takeID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out takeID))
                model.TakeID = takeID;
            val = el.ReadAttributeValue("change_id");
            int changeID;
            // Attributes are looked up by name, so the order in which they are read does not have
            // to match the order in which BuildXml writes them.
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out changeID))
                model.ChangeID = changeID;
            val = el.ReadAttributeValue("zone_group_id");
            int zoneGroupID;
            if (!string.IsNullOrWhiteSpace(val) && int.TryParse(val, out zoneGroupID))
                model.ZoneGroupID = zoneGroupID;
        }
        #endregion
    }
}
