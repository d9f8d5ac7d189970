/*
 * Maps a template model to XML in two shapes. The condensed "template" element carries only id and
 * description, while the full "mic_template" element also carries layout settings, default colors
 * and nested lists of buttons and text entries. Nested items are handed one at a time to their own
 * serializers, which build or fill each child element. LoadXml reads back the full shape,
 * preferring the description child over the attribute form, and changes only the properties whose
 * markup it finds and can parse.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.MicTemplates;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class Mic528TemplateXmlSerializer : ObvoRaXmlSerializer<Mic528Template>
    {
        public Mic528TemplateXmlSerializer(Mic528Template model) : base(model) { }

        public XElement BuildCondensedXml()
        {
            XElement el = new XElement("template");

            el.Add(new XAttribute("id", Model.ID));

            var descTag = new XElement("Desc");

            // A null Description is written as an empty value, so the condensed element always has
            // a Desc child.
            descTag.Add(new XAttribute("value", Model.Description ?? string.Empty));

            el.Add(descTag);

            return el;
        }

        public override XElement BuildXml()
        {
            XElement el = new XElement("mic_template");

            // id, desc, button_width, lock_timeout, keypad_enabled

            el.Add(new XAttribute("id", Model.ID));

            // Add legacy DESC attribute
            if (Model.Description != null)
            {
                // Description is written twice, as a "Desc" attribute and as a Desc child with a
                // value attribute, so a reader of either form finds it; both are skipped when
                // Description is null.
                el.Add(new XAttribute("Desc", Model.Description));

                // Add new Desc child node
                var descTag = new XElement("Desc");

                descTag.Add(new XAttribute("value", Model.Description));

                el.Add(descTag);
            }

            // button_width and keypad_enabled are always written, while lock_timeout and the two
            // color ids are written only when they hold a value.
            el.Add(new XAttribute("button_width", Model.ButtonWidth));

            if (Model.LockTimeout.HasValue)
                el.Add(new XAttribute("lock_timeout", Model.LockTimeout));

            el.Add(new XAttribute("keypad_enabled", Model.EnableKeypad));

            // default_button_color, default_text_color, buttons, text_entries

            if (Model.DefaultButtonColorID.HasValue)
            {
                var defaultButtonColorTag = new XElement("default_button_color");
                defaultButtonColorTag.Add(new XAttribute("id", Model.DefaultButtonColorID));

                el.Add(defaultButtonColorTag);
            }

            if (Model.DefaultTextColorID.HasValue)
            {
                var defaultTextColorTag = new XElement("default_text_color");
                defaultTextColorTag.Add(new XAttribute("id", Model.DefaultTextColorID));

                el.Add(defaultTextColorTag);
            }

            // A null list writes no "buttons" element at all, whereas an empty list writes an
            // empty one; LoadXml turns the latter back into an empty list and leaves the property
            // untouched for the former.
            if (Model.ButtonList != null)
            {
                var buttonsTag = new XElement("buttons");

                foreach (var button in Model.ButtonList)
                {
                    var serializer = new Mic528ButtonXmlSerializer(button);

                    buttonsTag.Add(serializer.BuildXml());
                }

                el.Add(buttonsTag);
            }

            if (Model.TextTableEntries != null)
            {
                var textEntriesTag = new XElement("text_entries");

                foreach (var textEntry in Model.TextTableEntries)
                {
                    var serializer = new Mic528TextTableEntryXmlSerializer(textEntry);

                    textEntriesTag.Add(serializer.BuildXml());
                }

                el.Add(textEntriesTag);
            }

            return el;
        }

        public override void LoadXml(XElement el)
        {
            // Accepts either the mic_template element itself or a parent that contains one; only
            // the first mic_template child is used.
            if (el.Element("mic_template") is XElement micTemplateEl)
                el = micTemplateEl;

            // id, button_width, lock_timeout, keypad_enabled
            var descTag = el.Element("Desc")?.Attribute("value")?.Value;

            // Look for legacy DESC attribute
            if(string.IsNullOrWhiteSpace(descTag))
            {
                // Check DESC attribute now
                descTag = el.Attribute("Desc")?.Value;
            }

            // The child value wins unless it is missing, empty or whitespace, in which case the
            // attribute is used. Description is then assigned unconditionally, so it becomes null
            // when neither form exists. For example, a Desc child with value "  " and a Desc
            // attribute "Lobby" load as "Lobby".
            Model.Description = descTag;

            var idAttribute = el.Attribute("id");

            // Like the other scalar fields below, id is only assigned when the attribute exists
            // and parses; otherwise the model keeps its current value.
            if (idAttribute != null && int.TryParse(idAttribute.Value, out int id))
                Model.ID = id;

            var buttonWidthAttribute = el.Attribute("button_width");

            if (buttonWidthAttribute != null && int.TryParse(buttonWidthAttribute.Value, out int buttonWidth))
                Model.ButtonWidth = buttonWidth;

            var lockTimeoutAttribute = el.Attribute("lock_timeout");

            if (lockTimeoutAttribute != null && int.TryParse(lockTimeoutAttribute.Value, out int lockTimeout))
                Model.LockTimeout = lockTimeout;

            var enableKeypadAttribute = el.Attribute("keypad_enabled");

            // bool.TryParse ignores case, so "true", "True" and "TRUE" all load; any other text
            // leaves EnableKeypad unchanged.
            if (enableKeypadAttribute != null && bool.TryParse(enableKeypadAttribute.Value, out bool enableKeypad))
                Model.EnableKeypad = enableKeypad;

            // default_button_color?.@id, default_text_color?.@id, buttons?.button, text_entries?.text_entry

            XElement el2 = el.Element("default_button_color");

            if (el2 != null)
            {
                var defaultButtonColorIdAttribute = el2.Attribute("id");

                // A color element without a numeric id leaves the default color id unchanged
                // rather than clearing it.
                if (defaultButtonColorIdAttribute != null && int.TryParse(defaultButtonColorIdAttribute.Value, out int defaultButtonColorId))
                    Model.DefaultButtonColorID = defaultButtonColorId;
            }

            el2 = el.Element("default_text_color");

            if (el2 != null)
            {
                var defaultTextColorIdAttribute = el2.Attribute("id");

                if (defaultTextColorIdAttribute != null && int.TryParse(defaultTextColorIdAttribute.Value, out int defaultTextColorId))
                    Model.DefaultTextColorID = defaultTextColorId;
            }

            var buttonsTag = el.Element("buttons");

            if (buttonsTag != null)
            {
                // A fresh list replaces ButtonList only when a buttons element exists. Each button
                // child gets a new model filled by its serializer, and children with other names
                // are ignored.
                var buttonList = new System.Collections.Generic.List<Mic528Button>();
                var buttonTags = buttonsTag.Elements("button");

                foreach (var buttonTag in buttonTags)
                {
                    var button = new Mic528Button();
                    var serializer = new Mic528ButtonXmlSerializer(button);

                    serializer.LoadXml(buttonTag);

                    buttonList.Add(button);
                }

                Model.ButtonList = buttonList;
            }

            var textEntriesTag = el.Element("text_entries");

            if (textEntriesTag != null)
            {
                // Text entries follow the same pattern as buttons: only text_entry children are
                // read, in document order, and the whole list is replaced.
                var textEntries = new System.Collections.Generic.List<Mic528TextTableEntry>();
                var textEntryTags = textEntriesTag.Elements("text_entry");

                foreach (var textEntryTag in textEntryTags)
                {
                    var textEntry = new Mic528TextTableEntry();
                    var serializer = new Mic528TextTableEntryXmlSerializer(textEntry);

                    serializer.LoadXml(textEntryTag);

                    textEntries.Add(textEntry);
                }

                Model.TextTableEntries = textEntries;
            }
        }
    }
}
