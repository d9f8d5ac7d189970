/*
 * Converts a scroll box model to and from a "scroll_box" element. Its scalar settings, a title, a
 * width and six colour ids, are attributes, and its items are child elements inside an "items"
 * wrapper. Each item is handled by a per-item serializer in both directions, so this class only
 * manages the wrapper and the order of the items. Properties are written only when they are not
 * null. They are read only when they are present and parse, so values the XML does not supply stay
 * as they were on the model.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class Mic528ScrollBoxXmlSerializer : ObvoRaXmlSerializer<Mic528ScrollBox>
    {
        /// <summary>
        /// Attributes are added in a fixed order, and the items wrapper, if any, follows them.
        /// </summary>
        public override XElement BuildXml()
        {
            XElement retVal = new XElement("scroll_box");
            if (this.Model.Title != null)
            {
                retVal.Add(new XAttribute("title", this.Model.Title));
            }

            if (this.Model.Width != null)
            {
                retVal.Add(new XAttribute("width", this.Model.Width));
            }

            if (this.Model.TitleBackgroundColorID != null)
            {
                retVal.Add(new XAttribute("title_bg_color", this.Model.TitleBackgroundColorID));
            }

            if (this.Model.ItemBackgroundColorID != null)
            {
                retVal.Add(new XAttribute("item_bg_color", this.Model.ItemBackgroundColorID));
            }

            if (this.Model.SelectedItemBackgroundColorID != null)
            {
                retVal.Add(
                    new XAttribute("sel_item_bg_color", this.Model.SelectedItemBackgroundColorID));
            }

            if (this.Model.TitleTextColorID != null)
            {
                retVal.Add(new XAttribute("title_text_color", this.Model.TitleTextColorID));
            }

            if (this.Model.ItemTextColorID != null)
            {
                retVal.Add(new XAttribute("item_text_color", this.Model.ItemTextColorID));
            }

            if (this.Model.SelectedItemTextColorID != null)
            {
                retVal.Add(
                    new XAttribute("sel_item_text_color", this.Model.SelectedItemTextColorID));
            }

            // A non-null but empty ScrollItems still writes an empty items element, which LoadXml
            // reads back as an empty list. A null list writes nothing, and loading then leaves
            // ScrollItems untouched.
            if (this.Model.ScrollItems != null)
            {
                var items = new XElement("items");
                // Items are built and appended one at a time, so the output keeps the list's
                // order.
                foreach (var item in this.Model.ScrollItems)
                {
                    var serializer = new Mic528ScrollItemXmlSerializer(item);
                    items.Add(serializer.BuildXml());
                }
                retVal.Add(items);
            }
            return retVal;
        }

        public override void LoadXml(XElement el)
        {
            // The title is copied as is, so an empty attribute sets Title to an empty string.
            XAttribute? title = el.Attribute("title");
            if (title != null)
            {
                this.Model.Title = title.Value;
            }

            XAttribute? width = el.Attribute("width");
            // Width must parse as an int. For example, width="120" sets 120, while "120px" fails
            // TryParse and leaves Width unchanged.
            if (width != null && int.TryParse(width.Value, out var iwidth))
            {
                this.Model.Width = iwidth;
            }

            // Each colour id follows the same rule: a non-numeric or out-of-range value such as
            // "3000000000" leaves the property as it was.
            XAttribute? titleBackgroundColorAttr = el.Attribute("title_bg_color");
            if (titleBackgroundColorAttr != null &&
                int.TryParse(titleBackgroundColorAttr.Value, out var itbg))
            {
                this.Model.TitleBackgroundColorID = itbg;
            }

            XAttribute? itemBackgroundColorAttr = el.Attribute("item_bg_color");
            if (itemBackgroundColorAttr != null &&
                int.TryParse(itemBackgroundColorAttr.Value, out var iitembg))
            {
                this.Model.ItemBackgroundColorID = iitembg;
            }

            XAttribute? selectedItemBackgroundColorAttrb =
                el.Attribute("sel_item_bg_color");
            if (selectedItemBackgroundColorAttrb != null &&
                int.TryParse(selectedItemBackgroundColorAttrb.Value, out var iselitembg))
            {
                this.Model.SelectedItemBackgroundColorID = iselitembg;
            }

            XAttribute? titleTextColorAttr = el.Attribute("title_text_color");
            if (titleTextColorAttr != null &&
                int.TryParse(titleTextColorAttr.Value, out var ititletext))
            {
                this.Model.TitleTextColorID = ititletext;
            }

            XAttribute? itemTextColorAttr = el.Attribute("item_text_color");
            if (itemTextColorAttr != null &&
                int.TryParse(itemTextColorAttr.Value, out var iitemtext))
            {
                this.Model.ItemTextColorID = iitemtext;
            }

            XAttribute? selectedItemTextColorAttr = el.Attribute("sel_item_text_color");
            if (selectedItemTextColorAttr != null &&
                int.TryParse(selectedItemTextColorAttr.Value, out var iselitemtext))
            {
                this.Model.SelectedItemTextColorID = iselitemtext;
            }

            XElement? items = el.Element("items");
            if (items != null)
            {
                List<Mic528ScrollItem> scrollItems = new List<Mic528ScrollItem>();
                // Only direct children named "scroll_item" are read; other children of the items
                // element are skipped silently.
                foreach (XElement item in items.Elements("scroll_item"))
                {
                    // Each item gets a new model and its own serializer, which fills that model
                    // before it joins the list.
                    Mic528ScrollItem scrollItem = new Mic528ScrollItem();
                    Mic528ScrollItemXmlSerializer? scrollItemSerializer =
                        new Mic528ScrollItemXmlSerializer(scrollItem);
                    scrollItemSerializer.LoadXml(item);
                    scrollItems.Add(scrollItem);
                }
                // The whole list replaces ScrollItems at once, so loading never appends to items
                // already on the model.
                this.Model.ScrollItems = scrollItems;
            }
        }

        public Mic528ScrollBoxXmlSerializer(Mic528ScrollBox model) : base(model)
        {
        }
    }
}
