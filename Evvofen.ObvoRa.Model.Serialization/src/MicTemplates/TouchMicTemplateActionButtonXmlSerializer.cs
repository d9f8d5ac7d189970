/*
 * Converts an action button to and from XML by layering button attributes on top of the element
 * produced by a shared template-object serializer bound to the same model. BuildXml starts from
 * that element and appends caption, colors, action, index, font size and result id. LoadXml first
 * lets the shared serializer read its part, then reads the button attributes from the same
 * element. Most attributes are applied only when present and valid, so missing ones keep the
 * model's current values.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateActionButtonXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateActionButton>
    {
        TouchMicTemplateObjectXmlSerializer<TouchMicTemplateActionButton> ObjectSerializer { get; }

        public TouchMicTemplateActionButtonXmlSerializer(TouchMicTemplateActionButton model)
            : base(model) 
        {
            // The inner serializer is given the same model object, so its LoadXml writes straight
            // into the button this class fills.
            ObjectSerializer = new TouchMicTemplateObjectXmlSerializer<TouchMicTemplateActionButton>(model);
        }

        public override XElement BuildXml()
        {
            var el = ObjectSerializer.BuildXml();

            // Blank or whitespace captions are left out entirely rather than written as empty
            // attributes.
            if (!string.IsNullOrWhiteSpace(Model.Caption))
                el.Add(new XAttribute("caption", Model.Caption));

            if (Model.BackgroundColor != null)
                el.Add(new XAttribute("background_color", Model.BackgroundColor));

            if (Model.TextColor != null)
                el.Add(new XAttribute("text_color", Model.TextColor));

            // Confirm is written with ToString, giving "True" or "False", which bool.TryParse
            // reads back regardless of case.
            el.Add(new XAttribute("confirm", Model.Confirm.ToString()));
            el.Add(new XAttribute("action_id", Model.ActionID));

            if (Model.ActionType != null)
                el.Add(new XAttribute("action_type", Model.ActionType));

            el.Add(new XAttribute("button_index", Model.Index));

            el.Add(new XAttribute("font_size", Model.FontSize));
            el.Add(new XAttribute("result_id", Model.ResultId));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            ObjectSerializer.LoadXml(el);

            var captionAttribute = el.Attribute("caption");

            if (captionAttribute != null)
                Model.Caption = captionAttribute.Value;

            var backgroundColorAttribute = el.Attribute("background_color");

            if (backgroundColorAttribute != null)
                Model.BackgroundColor = backgroundColorAttribute.Value;

            var textColorAttribute = el.Attribute("text_color");

            if (textColorAttribute != null)
                Model.TextColor = textColorAttribute.Value;

            var confirmAttribute = el.Attribute("confirm");

            if (confirmAttribute != null && bool.TryParse(confirmAttribute.Value, out bool confirm))
                Model.Confirm = confirm;

            var actionIDAttribute = el.Attribute("action_id");

            if (actionIDAttribute != null && int.TryParse(actionIDAttribute.Value, out int actionID))
                Model.ActionID = actionID;

            var buttonIndexAttribute = el.Attribute("button_index");

            if (buttonIndexAttribute != null && int.TryParse(buttonIndexAttribute.Value, out int buttonIndex))
                Model.Index = buttonIndex;

            // A null result from either read falls back through ?? to the current FontSize or
            // ResultId, so an absent value does not reset them.
            Model.FontSize = el.ReadDouble("font_size") ?? Model.FontSize;
            Model.ResultId = el.ReadInt("result_id") ?? Model.ResultId;

            // Unlike the attributes above, ActionType is overwritten on every load: the explicit
            // string conversion of a missing attribute yields null, clearing any earlier value.
            Model.ActionType = (string)el.Attribute("action_type");
        }
    }
}
