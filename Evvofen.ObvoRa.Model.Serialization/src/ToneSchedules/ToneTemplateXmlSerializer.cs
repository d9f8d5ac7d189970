/*
 * Extension methods turn a tone template into a "tone_template" element that holds its id, name,
 * optional colour and its tones as children, and rebuild it from one, using the Tone extensions
 * for each child.
 */
using Evvofen.ObvoRa.Model.ToneSchedules;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.ToneSchedules
{
    public static class ToneTemplateXmlSerializer
    {
        #region Extensions
        public static XElement BuildXml(this ToneTemplate model)
        {
            XElement retVal = new XElement("tone_template");
            retVal.Add(new XAttribute("id", model.ID));
            // Name is always written, and a null name becomes "", so a saved null loads back as an
            // empty string.
            retVal.Add(new XAttribute("name", model.Name ?? string.Empty));
            // A blank TagColor is left out entirely, and LoadXml then leaves TagColor as it was.
            if (!string.IsNullOrWhiteSpace(model.TagColor))
                retVal.Add(new XAttribute("color", model.TagColor));
            if (model.Tones != null)
            {
                foreach (var tone in model.Tones)
                {
                    retVal.Add(tone.BuildXml());
                }
            }
            return retVal;
        }
        public static void LoadXml(this ToneTemplate model, XElement el)
        {
            if (el.Name != "tone_template")
                throw new ArgumentException("ipAddress must not be null", nameof(el));
            // When ReadInt yields null, ID falls back to 0. The string cast on the name attribute
            // gives null when the attribute is absent, which overwrites any earlier name.
            model.ID = el.ReadInt("id") ?? 0;
            model.Name = (string?)el.Attribute("name");
            var tagColor = el.Attribute("color");
            if (tagColor != null)
            {
                model.TagColor = tagColor.Value;
            }
            var activeTones = new List<Tone>();
            foreach(var xTone in el.Elements("tone"))
            {
                var tone = new Tone();
                tone.LoadXml(xTone);
                activeTones.Add(tone);
            }
            // Tones is always replaced, with an empty list when there are no tone children.
            model.Tones = activeTones;
        }
        #endregion
    }
}
