/*
 * Converts an action icon to and from an "icon" element. LoadXml reads each attribute
 * independently. Typed values are applied only when present and parseable, while icon_url,
 * text_color and zone_id are always assigned and so become null when absent. BuildXml writes
 * refresh_ms, width and height unconditionally and every other attribute only when it has a value.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Types;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateActionIconXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateActionIcon>
    {
        public override void LoadXml(XElement el)
        {
            var typeAttribute = el.Attribute("type");

            // The name match ignores letter case; Enum.TryParse also accepts numeric text, and an
            // unknown name leaves IconType unchanged.
            if (typeAttribute != null && System.Enum.TryParse(typeAttribute.Value, true, out IconVisualTypes type))
                Model.IconType = type;

            var captionAttribute = el.Attribute("caption");

            if (captionAttribute != null)
                Model.Caption = captionAttribute.Value;

            var refreshMsAttribute = el.Attribute("refresh_ms");

            // refresh_ms must fit an unsigned 16-bit value, 0 to 65535; for example "70000" or
            // "-1" fails to parse and the previous RefreshMs is kept.
            if (refreshMsAttribute != null && ushort.TryParse(refreshMsAttribute.Value, out ushort refreshMs))
                Model.RefreshMs = refreshMs;

            var targetUrlAttribute = el.Attribute("target_url");

            if (targetUrlAttribute != null)
                Model.TargetUrl = targetUrlAttribute.Value;

            var widthAttribute = el.Attribute("width");

            if (widthAttribute != null && int.TryParse(widthAttribute.Value, out int width))
                Model.Width = width;

            var heightAttribute = el.Attribute("height");

            if (heightAttribute != null && int.TryParse(heightAttribute.Value, out int height))
                Model.Height = height;

            var actionIDAttribute = el.Attribute("action_id");

            if (actionIDAttribute != null && int.TryParse(actionIDAttribute.Value, out int actionID))
                Model.ActionID = actionID;

            // These explicit string conversions return null for a missing attribute, so the
            // model's earlier values are cleared rather than kept.
            Model.IconUrl = (string)el.Attribute("icon_url");
            Model.IconTextColor = (string)el.Attribute("text_color");

            Model.ZoneId = el.ReadInt("zone_id");
        }

        public override XElement BuildXml()
        {
            var el = new XElement("icon");

            // The enum is written by its name, which the case-insensitive parse in LoadXml accepts
            // when reading it back.
            if (Model.IconType.HasValue)
                el.Add(new XAttribute("type", Model.IconType));

            if (Model.Caption != null)
                el.Add(new XAttribute("caption", Model.Caption));

            el.Add(new XAttribute("refresh_ms", Model.RefreshMs));

            if (Model.TargetUrl != null)
                el.Add(new XAttribute("target_url", Model.TargetUrl));

            el.Add(new XAttribute("width", Model.Width));

            el.Add(new XAttribute("height", Model.Height));

            if (Model.ActionID.HasValue)
                el.Add(new XAttribute("action_id", Model.ActionID));

            if (Model.IconUrl != null)
                el.Add(new XAttribute("icon_url", Model.IconUrl));

            if (Model.IconTextColor != null)
                el.Add(new XAttribute("text_color", Model.IconTextColor));

            if (Model.ZoneId.HasValue)
                el.Add(new XAttribute("zone_id", Model.ZoneId));

            return el;
        }

        public TouchMicTemplateActionIconXmlSerializer(TouchMicTemplateActionIcon model) : base(model) { }
    }
}
