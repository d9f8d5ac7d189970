/*
 * Maps a VacsTake model to and from a "take" XML element with ID, description, duration, file name
 * and visual text. LoadXml overwrites a model property only when its attribute is present, so a
 * missing attribute leaves the value the model already held. BuildXml always writes ID and
 * duration but omits any text attribute that is null or whitespace.
 */
using Evvofen.ObvoRa.Model;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class VacsTakeXmlSerializer : ObvoRaXmlSerializer<VacsTake>
    {
        public override void LoadXml(XElement el)
        {
            var id = el.ReadInt("ID");
            if (id.HasValue)
            {
                Model.ID = id.Value;
            }

            var desc = el.Attribute("desc");
            if (desc != null)
            {
                Model.Description = desc.Value;
            }

            var duration = el.ReadFloat("duration");
            if (duration.HasValue)
            {
                // Duration is stored as seconds, so 2.5 becomes a TimeSpan of 2500 ms.
                Model.Duration = TimeSpan.FromSeconds(duration.Value);
            }

            var fileName = el.Attribute("filename");
            if (fileName != null)
            {
                Model.FileName = fileName.Value;
            }

            var visualText = el.Attribute("visual_text");
            if (visualText != null)
            {
                Model.VisualText = visualText.Value;
            }

        }

        public override XElement BuildXml()
        {
            var takeEl = new XElement("take");
            takeEl.Add(new XAttribute("ID", Model.ID.ToString()));

            // A whitespace-only description is dropped here, so reloading the element keeps
            // whatever Description the target model already had.
            if (!string.IsNullOrWhiteSpace(Model.Description))
            {
                takeEl.Add(new XAttribute("desc", Model.Description));
            }

            // Written even when zero, mirroring the seconds format that LoadXml reads back.
            takeEl.Add(new XAttribute("duration", Model.Duration.TotalSeconds));

            if (!string.IsNullOrWhiteSpace(Model.FileName))
            {
                takeEl.Add(new XAttribute("filename", Model.FileName));
            }

            if (!string.IsNullOrWhiteSpace(Model.VisualText))
            {
                takeEl.Add(new XAttribute("visual_text", Model.VisualText));
            }

            return takeEl;
        }

        public VacsTakeXmlSerializer(VacsTake model) : base(model)
        {
        }
    }
}
