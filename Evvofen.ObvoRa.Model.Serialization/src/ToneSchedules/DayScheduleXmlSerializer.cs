/*
 * Extension methods turn a day schedule into a "day" element that holds its date, day templates,
 * tones and tone events, and load it back. Building sorts each collection, so the output order
 * does not depend on the in-memory order. Loading calls the matching LoadXml extension of each
 * child type and rebuilds all three lists.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class DayScheduleXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this DaySchedule model)
        {
            XElement retVal = new XElement("day");
            // The date is written with the invariant culture and parsed with the same culture, so
            // the text does not depend on the machine's regional settings.
            retVal.Add(new XAttribute("date", model.Date.ToString(CultureInfo.InvariantCulture)));
            if (model.DayTemplates != null)
            {
                // Templates are sorted by TemplateID, tones by ID and events by DateAndTime. Equal
                // keys keep their relative order because OrderBy is a stable sort.
                foreach (DayTemplate dayTemplate in model.DayTemplates.OrderBy(t => t.TemplateID).ToList())
                {
                    retVal.Add(dayTemplate.BuildXml());
                }
            }
            if (model.Tones != null)
            {
                foreach (Tone tone in model.Tones.OrderBy(t => t.ID).ToList())
                {
                    retVal.Add(tone.BuildXml());
                }
            }
            // Null and empty ToneEvents both skip the wrapper, so no empty tone_events element
            // appears. Templates and tones sit directly under the day element without a wrapper.
            if (model.ToneEvents?.Count > 0)
            {
                XElement toneEvents = new XElement("tone_events");
                foreach (ToneEvent toneEvent in model.ToneEvents.OrderBy(e => e.DateAndTime).ToList())
                {
                    toneEvents.Add(toneEvent.BuildXml());
                }
                retVal.Add(toneEvents);
            }
            return retVal;
        }
        public static void LoadXml(this DaySchedule model, XElement el)
        {
            // An element with any name other than "day" is rejected with ArgumentException before
            // the model is touched.
            if (el.Name != "day")
                throw new ArgumentException("ipAddress must not be null", nameof(el));

            XAttribute val = el.Attribute("date");
            DateTime date;
            if (val != null && DateTime.TryParse(val.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                model.Date = date;
            }

            // The three lists are always rebuilt from scratch. A day with no tone children
            // therefore loads with an empty Tones list, never null, and earlier entries are
            // dropped.
            List<DayTemplate> dayTemplates = new List<DayTemplate>();
            foreach (XElement child in el.Elements("day_template"))
            {
                DayTemplate template = new DayTemplate();
                template.LoadXml(child);
                dayTemplates.Add(template);
            }
            model.DayTemplates = dayTemplates;

            List<Tone> tones = new List<Tone>();
            foreach (XElement child in el.Elements("tone"))
            {
                Tone tone = new Tone();
                tone.LoadXml(child);
                tones.Add(tone);
            }
            model.Tones = tones;

            List<ToneEvent> toneEvents = new List<ToneEvent>();
            XElement xtoneEvents = el.Element("tone_events");
            if (xtoneEvents != null)
            {
                foreach (XElement child in xtoneEvents.Elements("tone_event"))
                {
                    ToneEvent toneEvent = new ToneEvent();
                    toneEvent.LoadXml(child);
                    toneEvents.Add(toneEvent);
                }
            }
            model.ToneEvents = toneEvents;
        }
        #endregion
    }
}
