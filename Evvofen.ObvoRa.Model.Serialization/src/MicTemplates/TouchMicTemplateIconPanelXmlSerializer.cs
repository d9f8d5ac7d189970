/*
 * Converts an icon panel by adding an "icons" child and a text_color attribute to the shared
 * template-object element. The icons child is filled with one element per icon, built by the icon
 * serializer. LoadXml gathers icons from every icons child, in document order, and loads each into
 * a fresh icon model.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateIconPanelXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateIconPanel>
    {
        TouchMicTemplateObjectXmlSerializer<TouchMicTemplateIconPanel> ObjectSerializer { get; }

        public TouchMicTemplateIconPanelXmlSerializer(TouchMicTemplateIconPanel model) 
            : base(model) 
        {
            ObjectSerializer = new TouchMicTemplateObjectXmlSerializer<TouchMicTemplateIconPanel>(model);
        }

        public override XElement BuildXml()
        {
            XElement el = ObjectSerializer.BuildXml();

            if (Model.Icons != null)
            {
                // nameof yields "Icons", lowered to "icons"; LoadXml derives the same name, so
                // renaming the property changes the element name on both sides.
                var iconsEl = new XElement(nameof(TouchMicTemplateIconPanel.Icons).ToLowerInvariant());

                foreach (var icon in Model.Icons)
                {
                    var actionIcon = new TouchMicTemplateActionIconXmlSerializer(icon);


                    iconsEl.Add(actionIcon.BuildXml());
                }

                el.Add(iconsEl);
            }

            if (Model.IconTextColor != null)
                el.Add(new XAttribute("text_color", Model.IconTextColor));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            ObjectSerializer.LoadXml(el);

            var iconBarEls = el.Elements(nameof(TouchMicTemplateIconPanel.Icons).ToLowerInvariant());

            // Calling Elements on the sequence collects icon children from all matching icons
            // elements, not just the first.
            var iconEls = iconBarEls.Elements("icon");

            var icons = new List<TouchMicTemplateActionIcon>();

            foreach (var iconEl in iconEls)
            {
                var icon = new TouchMicTemplateActionIcon();
                var serializer = new TouchMicTemplateActionIconXmlSerializer(icon);

                serializer.LoadXml(iconEl);

                icons.Add(icon);
            }

            // Icons is replaced only when at least one icon was found, so an empty or missing
            // icons element keeps the model's existing list.
            if(icons.Count > 0)
                Model.Icons = icons;

            // text_color is always assigned and becomes null when the attribute is absent.
            Model.IconTextColor = el.Attribute("text_color")?.Value;
        }
    }
}
