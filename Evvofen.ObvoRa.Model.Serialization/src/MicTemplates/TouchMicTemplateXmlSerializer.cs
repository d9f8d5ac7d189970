/*
 * Converts a TouchMicTemplate model to and from XML in two different shapes. BuildXml and LoadXml
 * form a storage pair. BuildXml writes template-level attributes, a pages element built by
 * TouchMicTemplatePageXmlSerializer, and AlternateTemplate children. LoadXml reads those same
 * names back into the model held by the base ObvoRa serializer, handing each template_page to a
 * fresh page serializer. SerializeForMic produces a separate, flattened template document in which
 * each page's pickers, data entries, buttons, icon grids and fasScreen widgets are laid side by
 * side on one horizontal strip. While doing so it writes new page numbers into the model's pages,
 * so it changes the model it reads.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    /// <summary>
    /// All three methods work on the same Model instance from the base class. BuildXml and
    /// SerializeForMic read it, LoadXml overwrites its properties in place, and SerializeForMic
    /// also writes page numbers into its pages.
    /// </summary>
    public class TouchMicTemplateXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplate>
    {
        /// <summary>
        /// The model passed in is the object every method reads or fills; LoadXml fills this
        /// instance rather than creating a new one.
        /// </summary>
        public TouchMicTemplateXmlSerializer(TouchMicTemplate model) : base(model)
        {
        }

        /// <summary>
        /// Builds the storage form. Optional attributes are skipped when null, so LoadXml later
        /// leaves those properties as they were. Name and the two image filenames are also skipped
        /// when empty or whitespace, while the colours, language and hashes are written even when
        /// empty. Width and height are always written.
        /// </summary>
        public override XElement BuildXml()
        {
            XElement mainEl = new XElement("mic_template_550");
            // Reading back, LoadXml accepts this value only if its text parses as an unsigned
            // 16-bit integer.
            mainEl.Add(new XAttribute("id", this.Model.ID));
            if (!string.IsNullOrWhiteSpace(this.Model.Name))
            {
                mainEl.Add(new XAttribute("name", this.Model.Name));
            }
            mainEl.Add(new XAttribute("width", this.Model.Width));
            mainEl.Add(new XAttribute("height", this.Model.Height));

            // A nullable bool with a value is written through XAttribute as lower-case true or
            // false, which bool.TryParse in LoadXml reads back.
            if(this.Model.IsHorizontal.HasValue)
            {
                mainEl.Add(new XAttribute("horizontal", this.Model.IsHorizontal));
            }

            if(this.Model.BackgroundColor != null)
            {
                mainEl.Add(new XAttribute("background_color", this.Model.BackgroundColor));
            }
            if(this.Model.HeaderTextColor != null)
            {
                mainEl.Add(new XAttribute("header_text_color", this.Model.HeaderTextColor));
            }
            if(this.Model.HeaderBackgroundColor != null)
            {
                mainEl.Add(new XAttribute("header_background_color", this.Model.HeaderBackgroundColor));
            }
            if(this.Model.LanguageCode != null)
            {
                mainEl.Add(new XAttribute("language", this.Model.LanguageCode));
            }
            if(this.Model.Overridable.HasValue)
            {
                mainEl.Add(new XAttribute("overridable", this.Model.Overridable));
            }

            if(!string.IsNullOrWhiteSpace(this.Model.BackgroundImageFilename))
            {
                mainEl.Add(new XAttribute("background_image_filename", this.Model.BackgroundImageFilename));
            }
            if (!string.IsNullOrWhiteSpace(this.Model.VerticalBackgroundImageFilename))
            {
                mainEl.Add(new XAttribute("vertical_background_image_filename", this.Model.VerticalBackgroundImageFilename));
            }
            if (this.Model.BackgroundImageHash != null)
            {
                mainEl.Add(new XAttribute("background_image_hash", this.Model.BackgroundImageHash));
            }
            if (this.Model.VerticalBackgroundImageHash != null)
            {
                mainEl.Add(new XAttribute("vertical_background_image_hash", this.Model.VerticalBackgroundImageHash));
            }

            // Each page is turned into XML by its own serializer. The pages element is written
            // even when the list is empty, and LoadXml then replaces the model's pages with an
            // empty list.
            if(this.Model.Pages != null)
            {
                XElement pagesEl = new XElement("pages");
                foreach(var pageSerializer in this.Model.Pages.Select(page => new TouchMicTemplatePageXmlSerializer(page)))
                {
                    pagesEl.Add(pageSerializer.BuildXml());
                }
                mainEl.Add(pagesEl);
            }

            // Alternates are written as repeated AlternateTemplate children directly under the
            // root, with no wrapper, which is what LoadXml looks for. A null name value would make
            // the XAttribute constructor throw.
            if (this.Model.AlternateMicTemplates != null)
            {
                foreach (int key in this.Model.AlternateMicTemplates.Keys)
                {
                    XElement alternateEl = new XElement("AlternateTemplate");
                    alternateEl.Add(new XAttribute("id", key));
                    alternateEl.Add(new XAttribute("name", this.Model.AlternateMicTemplates[key]));
                    mainEl.Add(alternateEl);
                }
            }

            return mainEl;
        }

        /// <summary>
        /// Copies attribute values into the existing model. For most properties a missing or
        /// unparsable attribute leaves the current value untouched, so loading into a reused model
        /// can keep old values. The image filename and hash properties are the exception: the
        /// explicit string cast yields null for a missing attribute and clears them.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            // The element's own name is not checked, so attributes are read from whatever element
            // is passed in.
            XAttribute idAtt = el.Attribute("id");
            if(idAtt != null)
            {
                ushort id;
                // A TryParse failure, for example on "abc" or "70000", keeps the previous ID.
                if(ushort.TryParse(idAtt.Value, out id))
                {
                    this.Model.ID = id;
                }
            }

            XAttribute nameAtt = el.Attribute("name");
            if(nameAtt != null)
            {
                this.Model.Name = nameAtt.Value;
            }

            XAttribute widthAtt = el.Attribute("width");
            if(widthAtt != null)
            {
                int width;
                if(int.TryParse(widthAtt.Value, out width))
                {
                    this.Model.Width = width;
                }
            }

            // Height is fetched here but applied after horizontal. The two assignments are
            // independent, so their order does not affect the result.
            XAttribute heightAtt = el.Attribute("height");
            XAttribute horizAtt = el.Attribute("horizontal");
            if (horizAtt != null)
            {
                bool horiz;
                if(bool.TryParse(horizAtt.Value, out horiz))
                {
                    this.Model.IsHorizontal = horiz;
                }
            }
            if (heightAtt != null)
            {
                int height;
                if (int.TryParse(heightAtt.Value, out height))
                {
                    this.Model.Height = height;
                }
            }

            XAttribute bkgndColorAtt = el.Attribute("background_color");
            if(bkgndColorAtt != null)
            {
                this.Model.BackgroundColor = bkgndColorAtt.Value;
            }

            XAttribute headerTextColorAtt = el.Attribute("header_text_color");
            if(headerTextColorAtt != null)
            {
                this.Model.HeaderTextColor = headerTextColorAtt.Value;
            }

            XAttribute headerBkgndColorAtt = el.Attribute("header_background_color");
            if(headerBkgndColorAtt != null)
            {
                this.Model.HeaderBackgroundColor = headerBkgndColorAtt.Value;
            }

            XAttribute overridableAtt = el.Attribute("overridable");
            if(overridableAtt != null)
            {
                bool overridable;
                if(bool.TryParse(overridableAtt.Value, out overridable))
                {
                    this.Model.Overridable = overridable;
                }
            }

            // No whitespace check happens here, unlike in BuildXml: an attribute holding only
            // spaces loads as that string.
            this.Model.BackgroundImageFilename = (string)el.Attribute("background_image_filename");
            this.Model.VerticalBackgroundImageFilename = (string)el.Attribute("vertical_background_image_filename");

            this.Model.BackgroundImageHash = (string)el.Attribute("background_image_hash");
            this.Model.VerticalBackgroundImageHash = (string)el.Attribute("vertical_background_image_hash");

            XAttribute langAtt = el.Attribute("language");
            if(langAtt != null)
            {
                this.Model.LanguageCode = langAtt.Value;
            }

            // Pages are rebuilt only from template_page children, in document order, and other
            // children of pages are ignored. A missing pages element keeps the model's current
            // list.
            XElement pagesEl = el.Element("pages");
            if(pagesEl != null)
            {
                var pages = new List<TouchMicTemplatePage>();
                foreach(XElement pageEl in pagesEl.Elements("template_page"))
                {
                    var page = new TouchMicTemplatePage();
                    var serializer = new TouchMicTemplatePageXmlSerializer(page);
                    serializer.LoadXml(pageEl);
                    pages.Add(page);
                }
                this.Model.Pages = pages;
            }

            // AlternateMicTemplates is replaced only when at least one AlternateTemplate child
            // exists, so a template with none keeps any alternates already on the model.
            List<XElement> alternates = el.Elements("AlternateTemplate").ToList();
            if(alternates.Count > 0)
            {
                // Keys come from the id attribute, with a missing or unparsable id mapped to 0,
                // and values come from name, defaulting to empty. ToDictionary throws
                // ArgumentException on a repeated key. Two alternates that both lack a valid id
                // (both key 0) therefore make the load fail after the earlier properties have
                // already been assigned.
                this.Model.AlternateMicTemplates = alternates.ToDictionary(
                    e =>
                    {
                        int val;
                        if(!int.TryParse(e?.Attribute("id")?.Value ?? "0", out val))
                        {
                            return 0;
                        }
                        return val;
                    },
                    e => e?.Attribute("name")?.Value ?? string.Empty
                );
            }
        }

        /// <summary>
        /// Requires Name, LanguageCode, HeaderBackgroundColor and HeaderTextColor to be non-null,
        /// because the XAttribute constructor rejects a null value. Root children come out in this
        /// order: settings, ptt_button, pickers, data_entries, one background per page, buttons,
        /// iconGrids, any fasScreen elements, then alternateTemplates.
        /// </summary>
        public XElement SerializeForMic()
        {
            // serializes the model into the XML that a Mic accepts for a touchscreen template
            XElement mainEl = new XElement("template");
            mainEl.Add(
                new XAttribute("title", this.Model.Name)
                );

            // Used only by the buttons loop. The picker loop keeps its own counter, and both
            // number pages from 1 in list order.
            int pageNum = 1;

            XElement settingsEl = new XElement("settings");
            // The four show flags are always 0. Only overridable depends on the model, and here it
            // is written as 1 or 0 instead of the true or false that BuildXml uses.
            settingsEl.Add(new XAttribute("showFaults", 0));
            settingsEl.Add(new XAttribute("showAlarms", 0));
            settingsEl.Add(new XAttribute("showZoneStatus", 0));
            settingsEl.Add(new XAttribute("showSystemStatus", 0));
            if(this.Model.Overridable.HasValue)
            {
                settingsEl.Add(new XAttribute("overridable", this.Model.Overridable.Value ? "1" : "0"));
            }
            mainEl.Add(settingsEl);

            mainEl.Add(
                new XAttribute("templateType", "550")
            );

            // Language and the two header colours are always written here, whereas BuildXml skips
            // them when null.
            mainEl.Add(
                new XAttribute("language", this.Model.LanguageCode)
            );

            mainEl.Add(
                new XAttribute("header_background_color", this.Model.HeaderBackgroundColor)
            );
            mainEl.Add(
                new XAttribute("header_text_color", this.Model.HeaderTextColor)
            );

            // The ptt_button element always carries actionId 0, independent of the model.
            XElement pttEl = new XElement("ptt_button");
            pttEl.Add(new XAttribute("actionId", "0"));
            mainEl.Add(pttEl);

            XElement pickersEl = new XElement("pickers");
            int pickerPageNum = 1;
            if(this.Model.Pages != null)
            {
                foreach(TouchMicTemplatePage page in this.Model.Pages)
                {
                    // Page numbers are overwritten from 1 in list order, even on pages with no
                    // pickers. For example, pages loaded with numbers 5, 2 and 9 become 1, 2 and
                    // 3.
                    page.PageNumber = pickerPageNum;
                    pickerPageNum++;
                    // Pairs the page number with the page type name; page 2 with type name T gives
                    // "2,T". Every element from the same page carries the same meta.
                    string meta = page.PageNumber.ToString(CultureInfo.InvariantCulture) + "," + page.PageTypeName;
                    // Pages are laid out side by side: page n starts at (n - 1) times its own
                    // Width. With Width 800, page 3 starts at 1600, so a picker with Left 20 gets
                    // x 1620, while y is taken unchanged from Top.
                    int currentLeftOffset = (page.PageNumber - 1) * page.Width;

                    if(page.Pickers != null)
                    {
                        foreach (TouchMicTemplateZonePicker picker in page.Pickers)
                        {
                            XElement pickerEl = new XElement("picker");

                            pickerEl.Add(
                                new XAttribute("meta", meta)
                                );
                            // pickerId and dataEntryId come from the page, not from the picker, so
                            // all pickers on one page share them. dataEntryId falls back to "0",
                            // while pickerId is simply omitted.
                            if (page.PickerId.HasValue)
                            {
                                pickerEl.Add(
                                    new XAttribute("pickerId", page.PickerId)
                                    );
                            }

                            pickerEl.Add(page.DataEntryId.HasValue ? new XAttribute("dataEntryId", page.DataEntryId.ToString()) : new XAttribute("dataEntryId", "0"));

                            // A null HeaderText would make the XAttribute constructor throw, so
                            // each picker needs a caption.
                            pickerEl.Add(
                                new XAttribute("caption", picker.HeaderText)
                                );
                            pickerEl.Add(
                                new XAttribute("multiSelect", picker.MultiSelect ? "1" : "0")
                                );
                            pickerEl.Add(
                                new XAttribute("pageButtonsPosition", "left")
                                );
                            pickerEl.Add(
                                new XAttribute("x", currentLeftOffset + picker.Left)
                                );
                            pickerEl.Add(
                                new XAttribute("y", picker.Top)
                                );
                            pickerEl.Add(
                                new XAttribute("width", picker.Width)
                                );
                            pickerEl.Add(
                                new XAttribute("height", picker.Height)
                                );

                            // Only one item list is emitted per picker, chosen in the order
                            // ZoneGroupIDs, ZoneIDs, AccessCodes. If ZoneGroupIDs is non-null,
                            // even when empty, the other lists are ignored.
                            if (picker.ZoneGroupIDs != null)
                            {
                                for (int i = 0; i < picker.ZoneGroupIDs.Count; i++)
                                {
                                    XElement zoneGroupEl = new XElement("item");
                                    zoneGroupEl.Add(
                                        new XAttribute("id", picker.ZoneGroupIDs[i].ToString(CultureInfo.InvariantCulture))
                                    );
                                    // Names pair with IDs by index, and an ID past the end of the
                                    // name list gets an item with no name. For example, IDs 4, 7,
                                    // 9 with names A, B give three items, the last one without a
                                    // name.
                                    if (picker.ZoneGroupNames != null && i < picker.ZoneGroupNames.Count)
                                    {
                                        zoneGroupEl.Add(new XAttribute("name", picker.ZoneGroupNames[i]));
                                    }
                                    pickerEl.Add(zoneGroupEl);
                                }
                            } else if (picker.ZoneIDs != null)
                            {
                                for(int i=0; i<picker.ZoneIDs.Count; i++)
                                {
                                    XElement zoneEl = new XElement("item");
                                    zoneEl.Add(
                                        new XAttribute("id", picker.ZoneIDs[i].ToString(CultureInfo.InvariantCulture))
                                    );
                                    if(picker.ZoneNames != null && i < picker.ZoneNames.Count)
                                    {
                                        zoneEl.Add(new XAttribute("name", picker.ZoneNames[i]));
                                    }
                                    pickerEl.Add(zoneEl);
                                }
                            } else if (picker.AccessCodes != null)
                            {
                                for (int i = 0; i < picker.AccessCodes.Count; i++)
                                {
                                    XElement accessCodeEl = new XElement("item");
                                    accessCodeEl.Add(
                                        new XAttribute("id", picker.AccessCodes[i].ToString(CultureInfo.InvariantCulture))
                                    );
                                    // Access code items take their names from ZoneNames, paired by
                                    // index like the zone items.
                                    if (picker.ZoneNames != null && i < picker.ZoneNames.Count)
                                    {
                                        accessCodeEl.Add(new XAttribute("name", picker.ZoneNames[i]));
                                    }
                                    pickerEl.Add(accessCodeEl);
                                }
                            }

                            pickersEl.Add(pickerEl);
                        }
                    }
                }
            }
            mainEl.Add(pickersEl);

            XElement dataEntriesEl = new XElement("data_entries");
            if(this.Model.Pages != null)
            {
                foreach(TouchMicTemplatePage page in this.Model.Pages)
                {
                    string meta = page.PageNumber.ToString(CultureInfo.InvariantCulture) + "," + page.PageTypeName;
                    int currentLeftOffset = (page.PageNumber - 1) * page.Width;

                    if(page.DataEntries != null)
                    {
                        foreach(TouchMicTemplateDataEntry dataEntry in page.DataEntries)
                        {
                            XElement dataEntryEl = new XElement("data_entry");

                            dataEntryEl.Add(
                                new XAttribute("meta", meta)
                            );

                            // Attribute names differ from the picker element: here the ids go in
                            // dataEntry and zonePicker. Each is written only when the page has a
                            // value, with no "0" fallback.
                            if (page.DataEntryId.HasValue)
                            {
                                dataEntryEl.Add(
                                    new XAttribute("dataEntry", page.DataEntryId)
                                    );
                            }
                            if (page.PickerId.HasValue)
                            {
                                dataEntryEl.Add(page.PickerId.HasValue ? new XAttribute("zonePicker", page.PickerId) : new XAttribute("zonePicker", "0"));
                            }

                            dataEntryEl.Add(
                                new XAttribute("is_numeric", (dataEntry.IsNumeric ? "1" : "0"))
                                );
                            // Prompt must be non-null, since XAttribute rejects a null value.
                            // is_numeric is written as 1 or 0 and pageButtonsPosition is always
                            // left.
                            dataEntryEl.Add(
                                new XAttribute("prompt", dataEntry.Prompt)
                                );
                            dataEntryEl.Add(
                                new XAttribute("pageButtonsPosition", "left")
                                );
                            dataEntryEl.Add(
                                new XAttribute("x", currentLeftOffset + dataEntry.Left)
                                );
                            dataEntryEl.Add(
                                new XAttribute("y", dataEntry.Top)
                                );
                            dataEntryEl.Add(
                                new XAttribute("width", dataEntry.Width)
                                );
                            dataEntryEl.Add(
                                new XAttribute("height", dataEntry.Height)
                                );

                            dataEntriesEl.Add(dataEntryEl);
                        }
                    }
                }
            }
            mainEl.Add(dataEntriesEl);

            XElement buttonsEl = new XElement("buttons");
            if(this.Model.Pages != null)
            {
                // Page numbers are reassigned 1, 2, 3... in list order here and in the picker
                // loop above, and these loops write them into the model's pages, so it is a side
                // effect on the model. The data entry loop above and the icon grid and
                // flight-info loops below use the renumbered values. Moving this renumbering
                // changes the "meta" and "x" values those sections emit.
                foreach(TouchMicTemplatePage page in this.Model.Pages)
                {
                    page.PageNumber = pageNum;
                    pageNum++;
                    string meta = page.PageNumber.ToString(CultureInfo.InvariantCulture) + "," + page.PageTypeName;
                    int currentLeftOffset = (page.PageNumber - 1) * page.Width;

                    // One background element per page goes straight into the root, not into
                    // buttons, so all backgrounds precede the buttons element in the output. Its
                    // left equals the page offset used for every x value on that page.
                    XElement backgroundEl = new XElement("background");
                    backgroundEl.Add(
                        new XAttribute("page_number", page.PageNumber)
                        );
                    backgroundEl.Add(
                        new XAttribute("top", 0)
                        );
                    backgroundEl.Add(
                        new XAttribute("left", (page.PageNumber - 1) * page.Width)
                        );
                    backgroundEl.Add(
                        new XAttribute("height", page.Height)
                        );
                    backgroundEl.Add(
                        new XAttribute("width", page.Width)
                        );
                    // A page image name wins over the template background colour. When neither
                    // exists, the expression is null, which XElement.Add ignores, leaving a
                    // background with no image or color attribute.
                    backgroundEl.Add(
                        !string.IsNullOrWhiteSpace(page.BackgroundImageName) ? new XAttribute("image", page.BackgroundImageName) : (this.Model.BackgroundColor != null ? new XAttribute("color", this.Model.BackgroundColor) : null)
                        );
                    mainEl.Add(backgroundEl);

                    if(page.Buttons != null)
                    {
                        foreach(TouchMicTemplateActionButton button in page.Buttons)
                        {
                            // Every button on the page shares the page's meta, zonePicker and
                            // dataEntry, and toggle is always 0. BackgroundColor and TextColor
                            // must be non-null, since XAttribute rejects a null value.
                            XElement buttonEl = new XElement("button");

                            buttonEl.Add(
                                new XAttribute("meta", meta)
                            );

                            buttonEl.Add(new XAttribute("buttonId", button.Index));

                            buttonEl.Add(new XAttribute("confirm", button.Confirm ? "1" : "0"));

                            buttonEl.Add(new XAttribute("toggle", "0"));

                            buttonEl.Add(new XAttribute("background_color", button.BackgroundColor));

                            buttonEl.Add(new XAttribute("text_color", button.TextColor));

                            buttonEl.Add(new XAttribute("font_size", button.FontSize));

                            // descEl has no parent when added, so Add attaches that same instance
                            // and the command_type set afterwards still appears inside the button.
                            XElement descEl = new XElement("action_description");
                            buttonEl.Add(descEl);
                            buttonEl.Add(new XAttribute("actionId", button.ResultId.ToString(CultureInfo.InvariantCulture)));
                            descEl.Add(new XAttribute("command_type", button.ActionType));

                            buttonEl.Add(page.PickerId.HasValue ? new XAttribute("zonePicker", page.PickerId) : new XAttribute("zonePicker", "0"));

                            buttonEl.Add(page.DataEntryId.HasValue ? new XAttribute("dataEntry", page.DataEntryId.ToString()) : new XAttribute("dataEntry", "0"));

                            buttonEl.Add(new XAttribute("width", button.Width));

                            buttonEl.Add(new XAttribute("height", button.Height));

                            buttonEl.Add(new XAttribute("x", currentLeftOffset + button.Left));

                            buttonEl.Add(new XAttribute("y", button.Top));

                            // Caption falls back to an empty string when null.
                            buttonEl.Add(new XAttribute("caption", button.Caption ?? string.Empty));

                            buttonsEl.Add(buttonEl);
                        }
                    }
                }
            }
            mainEl.Add(buttonsEl);

            XElement iconGridsEl = new XElement("iconGrids");
            if(this.Model.Pages != null)
            {
                foreach(TouchMicTemplatePage page in this.Model.Pages)
                {
                    int currentLeftOffset = (page.PageNumber - 1) * page.Width;
                    string meta = page.PageNumber.ToString(CultureInfo.InvariantCulture) + "," + page.PageTypeName;

                    if(page.IconPanels != null)
                    {
                        // Each panel gets its own iconGrid element, with the page's meta.
                        foreach(TouchMicTemplateIconPanel icons in page.IconPanels)
                        {
                            XElement gridEl = new XElement("iconGrid");
                            gridEl.Add(new XAttribute("meta", meta));
                            gridEl.Add(new XAttribute("iconGridId", icons.ID));
                            gridEl.Add(new XAttribute("width", icons.Width));
                            gridEl.Add(new XAttribute("height", icons.Height));
                            gridEl.Add(new XAttribute("x", (icons.Left + currentLeftOffset)));
                            gridEl.Add(new XAttribute("y", icons.Top));
                            // Grid shape depends only on the template's orientation: horizontal
                            // gives 8 columns by 5 rows, while false or unset gives 5 by 8.
                            // Spacing and cell size are fixed and do not follow the panel's Width
                            // or Height.
                            gridEl.Add(new XAttribute("columns", (this.Model.IsHorizontal.GetValueOrDefault() ? "8" : "5")));
                            gridEl.Add(new XAttribute("rows", (this.Model.IsHorizontal.GetValueOrDefault() ? "5" : "8")));
                            gridEl.Add(new XAttribute("spacing", "0"));
                            gridEl.Add(new XAttribute("cellWidth", "96"));
                            gridEl.Add(new XAttribute("cellHeight", "88"));

                            // Icons is enumerated without a null check, so it must be non-null.
                            // Each icon becomes one of three elements: unused when IconType is
                            // unset, security for Zone_Security_Icon, and web for every other
                            // type.
                            foreach(TouchMicTemplateActionIcon icon in icons.Icons)
                            {
                                if(!icon.IconType.HasValue)
                                {
                                    // An unused cell keeps only its icon file; text, color and url
                                    // are blank and refreshMS is 0.
                                    XElement unusedEl = new XElement("unused");
                                    unusedEl.Add(new XAttribute("text", string.Empty));
                                    unusedEl.Add(new XAttribute("color", string.Empty));
                                    unusedEl.Add(new XAttribute("iconFile", icon.IconUrl ?? string.Empty));
                                    unusedEl.Add(new XAttribute("url", string.Empty));
                                    unusedEl.Add(new XAttribute("refreshMS", "0"));
                                    gridEl.Add(unusedEl);
                                } else if (icon.IconType.Value == Evvofen.ObvoRa.Types.IconVisualTypes.Zone_Security_Icon)
                                {
                                    XElement securityEl = new XElement("security");
                                    securityEl.Add(new XAttribute("text", icon.Caption ?? string.Empty));
                                    // IconTextColor has no fallback, so it must be non-null for
                                    // security and web icons.
                                    securityEl.Add(new XAttribute("color", icon.IconTextColor));
                                    securityEl.Add(new XAttribute("iconFile", icon.IconUrl ?? string.Empty));
                                    securityEl.Add(new XAttribute("url", icon.TargetUrl ?? string.Empty));
                                    // Only security icons carry the model's refresh interval and
                                    // the optional zoneId and actionId. Web icons always get
                                    // refreshMS 0.
                                    securityEl.Add(new XAttribute("refreshMS", icon.RefreshMs));
                                    if(icon.ZoneId.HasValue)
                                    {
                                        securityEl.Add(new XAttribute("zoneId", icon.ZoneId));
                                    }
                                    if(icon.ActionID.HasValue)
                                    {
                                        securityEl.Add(new XAttribute("actionId", icon.ActionID));
                                    }
                                    gridEl.Add(securityEl);
                                } else
                                {
                                    XElement webEl = new XElement("web");
                                    webEl.Add(new XAttribute("text", icon.Caption ?? string.Empty));
                                    webEl.Add(new XAttribute("iconFile", icon.IconUrl ?? string.Empty));
                                    webEl.Add(new XAttribute("color", icon.IconTextColor));
                                    webEl.Add(new XAttribute("url", icon.TargetUrl ?? string.Empty));
                                    webEl.Add(new XAttribute("refreshMS", "0"));
                                    gridEl.Add(webEl);
                                }
                            }

                            iconGridsEl.Add(gridEl);
                        }
                    }
                }
            }
            mainEl.Add(iconGridsEl);

            if(this.Model.Pages != null)
            {
                foreach(TouchMicTemplatePage page in this.Model.Pages)
                {
                    int currentLeftOffset = (page.PageNumber - 1) * page.Width;
                    string meta = page.PageNumber.ToString(CultureInfo.InvariantCulture) + "," + page.PageTypeName;

                    if(page.FasWidgets != null)
                    {
                        foreach(TouchMicTemplateFasWidget widget in page.FasWidgets)
                        {
                            // Widgets are added straight to the root as fasScreen elements, after
                            // iconGrids, without a wrapper element.
                            XElement widgetEl = new XElement("fasScreen");
                            widgetEl.Add(new XAttribute("meta", meta));
                            widgetEl.Add(new XAttribute("width", widget.Width));
                            widgetEl.Add(new XAttribute("height", widget.Height));
                            widgetEl.Add(new XAttribute("x", (widget.Left + currentLeftOffset)));
                            widgetEl.Add(new XAttribute("y", widget.Top));
                            if (!string.IsNullOrWhiteSpace(widget.FlightServiceIpAddress))
                            {
                                widgetEl.Add(new XAttribute("flightIpAddr", widget.FlightServiceIpAddress));
                            }
                            // Unset flags default to showing all flights at the gate and
                            // departures, but not arrivals. These booleans are written as true or
                            // false, not the 1 or 0 used elsewhere in this output.
                            widgetEl.Add(new XAttribute("showAllFlightsAtGate", widget.ShowAllFlightsAtGate.GetValueOrDefault(true)));
                            widgetEl.Add(new XAttribute("showArrivals", widget.ShowArrivals.GetValueOrDefault()));
                            widgetEl.Add(new XAttribute("showDepartures", widget.ShowDepartures.GetValueOrDefault(true)));

                            mainEl.Add(widgetEl);
                        }
                    }
                }
            }

            // Alternates are wrapped in alternateTemplates with lower-case alternateTemplate
            // children, unlike BuildXml. An empty dictionary still yields an empty wrapper, and a
            // null name makes XAttribute throw.
            if (this.Model.AlternateMicTemplates != null)
            {
                XElement alternatesEl = new XElement("alternateTemplates");
                foreach (int key in this.Model.AlternateMicTemplates.Keys)
                {
                    XElement alternateEl = new XElement("alternateTemplate");
                    alternateEl.Add(new XAttribute("id", key));
                    alternateEl.Add(new XAttribute("name", this.Model.AlternateMicTemplates[key]));
                    alternatesEl.Add(alternateEl);
                }
                mainEl.Add(alternatesEl);
            }

            return mainEl;
        }
    }
}
