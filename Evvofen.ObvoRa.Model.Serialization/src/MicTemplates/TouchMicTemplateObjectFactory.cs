/*
 * Chooses the concrete template-object class and serializer, both when reading XML and when
 * starting from an existing object. FromXElement reads the "type" attribute, creates the matching
 * model and lets that model's serializer fill it from the same element. GetSerializer goes the
 * other way, picking a serializer from the runtime type of an object. Both return null when
 * nothing matches, so callers must check the result.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public static class TouchMicTemplateObjectFactory
    {
        public static TouchMicTemplateObject FromXElement(XElement el)
        {
            if (el.Attribute("type") is XAttribute typeAttribute)
            {
                var objectType = typeAttribute.Value;
                TouchMicTemplateObject templateObject = null;

                // The match is exact and case-sensitive; a value such as "Action_Button", or any
                // type not listed, leaves templateObject null, and that null is returned.
                switch (objectType)
                {
                    case "action_button":
                        templateObject = new TouchMicTemplateActionButton();
                        new TouchMicTemplateActionButtonXmlSerializer((TouchMicTemplateActionButton)templateObject).LoadXml(el);
                        break;
                    case "icon_panel":
                        templateObject = new TouchMicTemplateIconPanel();
                        new TouchMicTemplateIconPanelXmlSerializer((TouchMicTemplateIconPanel)templateObject).LoadXml(el);
                        break;
                    case "zone_picker":
                        templateObject = new TouchMicTemplateZonePicker();
                        new TouchMicTemplateZonePickerXmlSerializer((TouchMicTemplateZonePicker)templateObject).LoadXml(el);
                        break;
                    case "data_entry":
                        templateObject = new TouchMicTemplateDataEntry();
                        new TouchMicTemplateDataEntryXmlSerializer((TouchMicTemplateDataEntry)templateObject).LoadXml(el);
                        break;
                    case "fasScreen":
                        templateObject = new TouchMicTemplateFasWidget();
                        new TouchMicTemplateFasWidgetXmlSerializer((TouchMicTemplateFasWidget)templateObject).LoadXml(el);
                        break;
                }

                return templateObject;
            }

            // An element with no type attribute also yields null.
            return null;
        }

        public static IObvoRaXmlSerializer<TouchMicTemplateObject> GetSerializer(TouchMicTemplateObject o)
        {
            // Type tests run in order and the first match decides; a null or unlisted object falls
            // through every test and returns null.
            return
                o is TouchMicTemplateActionButton ? new TouchMicTemplateActionButtonXmlSerializer((TouchMicTemplateActionButton)o) :
                o is TouchMicTemplateIconPanel ? new TouchMicTemplateIconPanelXmlSerializer((TouchMicTemplateIconPanel)o) :
                o is TouchMicTemplateZonePicker ? new TouchMicTemplateZonePickerXmlSerializer((TouchMicTemplateZonePicker)o) :
                o is TouchMicTemplateDataEntry ? new TouchMicTemplateDataEntryXmlSerializer((TouchMicTemplateDataEntry)o) :
                o is TouchMicTemplateFasWidget ? (IObvoRaXmlSerializer<TouchMicTemplateObject>)new TouchMicTemplateFasWidgetXmlSerializer((TouchMicTemplateFasWidget)o) :
                null;
        }
    }
}
