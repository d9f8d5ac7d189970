/*
 * Converts a touch template page to and from a "template_page" element that holds page attributes
 * and an "objects" child listing the page's objects. Loading first reads the scalar attributes. It
 * then passes each "object" element to TouchMicTemplateObjectFactory and sorts the results by
 * runtime type into five collections on the model. Building walks those five collections in a
 * fixed order and asks the same factory for a serializer per object, so both directions go through
 * the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplatePageXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplatePage>
    {
        /// <summary>
        /// A missing or non-numeric number, width or height attribute leaves the model's current
        /// value untouched, while the type is copied as raw text.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            var attrPageNumber = el.Attribute("number");
            if (attrPageNumber != null)
            {
                if (int.TryParse(attrPageNumber.Value, out int pageNumber))
                {
                    Model.PageNumber = pageNumber;
                }
            }

            var attrPageType = el.Attribute("type");
            if (attrPageType != null)
            {
                Model.PageTypeName = attrPageType.Value;
            }

            var attrPageWidth = el.Attribute("width");
            if (attrPageWidth != null)
            {
                if (int.TryParse(attrPageWidth.Value, out int pageWidth))
                {
                    Model.Width = pageWidth;
                }
            }

            var attrPageHeight = el.Attribute("height");
            if (attrPageHeight != null)
            {
                if (int.TryParse(attrPageHeight.Value, out int pageHeight))
                {
                    Model.Height = pageHeight;
                }
            }

            Model.PickerId = el.ReadInt("picker_id");
            Model.DataEntryId = el.ReadInt("data_entry_id");


            // The explicit string cast on XAttribute yields null when the attribute is absent, so
            // a missing image name clears any earlier value instead of keeping it.
            Model.BackgroundImageName = (string)el.Attribute("background_image_name");
            Model.VerticalBackgroundImageName = (string)el.Attribute("vertical_background_image_name");

         

            // Without an objects element none of the five collections is touched; with one, all
            // five are replaced.
            var objectsEl = el.Element("objects");
            if (objectsEl != null)
            {
                var objects = new List<TouchMicTemplateObject>();

                foreach (var objectEl in objectsEl.Elements("object"))
                {
                    var obj = TouchMicTemplateObjectFactory.FromXElement(objectEl);
                    objects.Add(obj);
                }

                // OfType splits the mixed list by runtime type, so a factory result matching none
                // of the five types is dropped from the model. For example, two buttons and one
                // picker give Buttons a count of 2 and Pickers a count of 1, and the other three
                // collections become null because an empty result is stored as null.
                Model.Buttons = objects.OfType<TouchMicTemplateActionButton>().ToList();
                if (Model.Buttons.Count == 0)
                {
                    //if no buttons loaded set to null
                    Model.Buttons = null;
                }

                Model.IconPanels = objects.OfType<TouchMicTemplateIconPanel>().ToList();
                if (Model.IconPanels.Count == 0)
                {
                    //if no icon panels loaded set to null
                    Model.IconPanels = null;
                }

                Model.Pickers = objects.OfType<TouchMicTemplateZonePicker>().ToList();
                if (Model.Pickers.Count == 0)
                {
                    //if no pickers loaded set to null
                    Model.Pickers = null;
                }

                Model.DataEntries = objects.OfType<TouchMicTemplateDataEntry>().ToList();
                if (Model.DataEntries.Count == 0)
                {
                    //if no data entries loaded set to null
                    Model.DataEntries = null;
                }

                Model.FasWidgets = objects.OfType<TouchMicTemplateFasWidget>().ToList();
                if (Model.FasWidgets.Count == 0)
                {
                    //if no fas objects loaded set to null
                    Model.FasWidgets = null;
                }
            }
        }

        /// <summary>
        /// Optional attributes are written only when non-null, so they round-trip as absent, while
        /// number, width and height are always present.
        /// </summary>
        public override XElement BuildXml()
        {
            var el = new XElement("template_page");
            if (Model.PageTypeName != null)
            {
                el.Add(new XAttribute("type", Model.PageTypeName));
            }
            el.Add(new XAttribute("number", Model.PageNumber.ToString()));
            el.Add(new XAttribute("width", Model.Width));
            el.Add(new XAttribute("height", Model.Height));

            if (Model.BackgroundImageName != null)
            {
                el.Add(new XAttribute("background_image_name", Model.BackgroundImageName));
            }
            if (Model.VerticalBackgroundImageName != null)
            {
                el.Add(new XAttribute("vertical_background_image_name", Model.VerticalBackgroundImageName));
            }
            if (Model.PickerId != null)
            {
                el.Add(new XAttribute("picker_id", Model.PickerId));
            }
            if (Model.DataEntryId != null)
            {
                el.Add(new XAttribute("data_entry_id", Model.DataEntryId));
            }
            // The objects element is always added, even when every collection is null or empty,
            // and reloading such an empty element sets all five collections to null.
            var objectsEl = new XElement("objects");

            // Objects are grouped by collection in this fixed order rather than kept in document
            // order, so a load followed by a build can reorder the object elements.
            if (Model.Buttons != null)
            {
                foreach (var obj in Model.Buttons)
                {
                    var serializer = TouchMicTemplateObjectFactory.GetSerializer(obj);

                    objectsEl.Add(serializer.BuildXml());
                }
            }

            if (Model.IconPanels != null)
            {
                foreach (var obj in Model.IconPanels)
                {
                    var serializer = TouchMicTemplateObjectFactory.GetSerializer(obj);

                    objectsEl.Add(serializer.BuildXml());
                }
            }

            if (Model.Pickers != null)
            {
                foreach (var obj in Model.Pickers)
                {
                    var serializer = TouchMicTemplateObjectFactory.GetSerializer(obj);

                    objectsEl.Add(serializer.BuildXml());
                }
            }

            if (Model.DataEntries != null)
            {
                foreach (var obj in Model.DataEntries)
                {
                    var serializer = TouchMicTemplateObjectFactory.GetSerializer(obj);

                    objectsEl.Add(serializer.BuildXml());
                }
            }

            if (Model.FasWidgets != null)
            {
                foreach (var obj in Model.FasWidgets)
                {
                    var serializer = TouchMicTemplateObjectFactory.GetSerializer(obj);

                    objectsEl.Add(serializer.BuildXml());
                }
            }

            el.Add(objectsEl);

            return el;
        }

        /// <summary>
        /// The model is passed to the base class, and LoadXml and BuildXml read and write it
        /// through Model.
        /// </summary>
        public TouchMicTemplatePageXmlSerializer(TouchMicTemplatePage model) : base(model)
        {
        }
    }
}
