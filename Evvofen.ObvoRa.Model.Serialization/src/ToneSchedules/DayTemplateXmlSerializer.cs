/*
 * Extension methods write a day template as a "day_template" element holding its template id and
 * one child per tone change, and read it back through the tone change extensions.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class DayTemplateXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this DayTemplate model)
        {
            XElement retVal = new XElement("day_template");
            retVal.Add(new XAttribute("template_id", model.TemplateID));
            if (model.ToneChanges != null)
            {
                // Tone changes are written in list order; unlike the lists in DaySchedule, they
                // are not sorted.
                foreach (ToneChange toneChange in model.ToneChanges)
                {
                    retVal.Add(toneChange.BuildXml());
                }
            }
            return retVal;
        }
        public static void LoadXml(this DayTemplate model, XElement el)
        {
            // Any element name other than "day_template" throws ArgumentException.
            if (el.Name != "day_template")
                throw new ArgumentException("ipAddress must not be null", nameof(el));

            int templateID;
            // A missing attribute becomes an empty string, which fails TryParse and leaves
            // TemplateID unchanged.
            if (int.TryParse(el.ReadAttributeValue("template_id") ?? "", out templateID))
            {
                model.TemplateID = templateID;
            }

            List<ToneChange> toneChanges = new List<ToneChange>();
            foreach (XElement child in el.Elements("tone_change"))
            {
                ToneChange toneChange = new ToneChange();
                toneChange.LoadXml(child);
                toneChanges.Add(toneChange);
            }
            // ToneChanges is always replaced, with an empty list when there are no tone_change
            // children.
            model.ToneChanges = toneChanges;
        }
        #endregion
    }
}
