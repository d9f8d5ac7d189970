/*
 * Maps the identifier, position and size of a touch template object to and from the attributes of
 * an "object" XML element. A serializer wrapping an existing model writes it out with BuildXml.
 * One made with the parameterless constructor starts from a fresh TModel, which LoadXml then fills
 * in.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    /// <summary>
    /// Writes and reads the layout attributes shared by every touch template object; it is not
    /// public and is used through IObvoRaXmlSerializer.
    /// </summary>
    internal class TouchMicTemplateObjectXmlSerializer<TModel> :  IObvoRaXmlSerializer<TModel>
    where TModel : TouchMicTemplateObject, new()
    {
        public TModel Model { get; }

        /// <summary>
        /// Every attribute is always written, including the type name, which LoadXml does not read
        /// back. The integers are formatted with ToString.
        /// </summary>
        public XElement BuildXml()
        {
            XElement el = new XElement("object");
            el.Add(new XAttribute("type", Model.ObjectTypeName));
            el.Add(new XAttribute("id", Model.ID.ToString()));
            el.Add(new XAttribute("width", Model.Width.ToString()));
            el.Add(new XAttribute("height", Model.Height.ToString()));
            el.Add(new XAttribute("left", Model.Left.ToString()));
            el.Add(new XAttribute("top", Model.Top.ToString()));

            return el;
        }

        /// <summary>
        /// Each attribute is optional. When it is missing or its text is not a valid int, the
        /// matching property keeps its current value, so loading a partial element over a new model
        /// leaves the other properties at their defaults.
        /// </summary>
        public void LoadXml(XElement el)
        {
            var attrId = el.Attribute("id");
            if (attrId != null)
            {
                if (int.TryParse(attrId.Value, out int id))
                {
                    Model.ID = id;
                }
            }

            var attrTop = el.Attribute("top");
            if (attrTop != null)
            {
                if (int.TryParse(attrTop.Value, out int top))
                {
                    Model.Top = top;
                }
            }

            var attrLeft = el.Attribute("left");
            if (attrLeft != null)
            {
                if (int.TryParse(attrLeft.Value, out int left))
                {
                    Model.Left = left;
                }
            }

            var attrWidth = el.Attribute("width");
            if (attrWidth != null)
            {
                if (int.TryParse(attrWidth.Value, out int width))
                {
                    Model.Width = width;
                }
            }

            var attrHeight = el.Attribute("height");
            if (attrHeight != null)
            {
                if (int.TryParse(attrHeight.Value, out int height))
                {
                    Model.Height = height;
                }
            }
        }

        public TouchMicTemplateObjectXmlSerializer(TModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Relies on the new() constraint to create an empty model for LoadXml to fill in.
        /// </summary>
        public TouchMicTemplateObjectXmlSerializer()
        {
            Model = new TModel();
        }
    }
}
