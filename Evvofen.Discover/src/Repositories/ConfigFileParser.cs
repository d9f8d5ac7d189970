/*
 * Turns a device configuration file, given as XML or JSON text, into categories of entries a user
 * can select, and writes the selected entries back out in the same format. GetConfigEntries and
 * BuildConfigFile work as a pair: each entry keeps references to its parsed XML elements or JSON
 * tokens, and BuildConfigFile copies those back instead of rebuilding values from text. Both
 * methods act only for device type "ipx", matched case-insensitively, and choose the format from
 * the file extension. The two static lists decide which parsed entries are marked not selectable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using NuGet;
using Evvofen.Discover.ViewModels.Operations;

namespace Evvofen.Discover.Repositories
{
    public class ConfigFileParser
        : IConfigFileParser
    {
        /// <summary>
        /// IDs of items whose entries are marked not selectable; each number is turned into a
        /// string and compared exactly with the ID attribute, so "134" matches but "0134" does not.
        /// </summary>
        private static readonly int[] xmlExcludedItems =
            new int[]
            {
                // Unchangable items
                134, // DHCP Status
                135, // Unused
                8,   // Device ID
                1,   // Primamry Mac Address
                108, // Application Version
                28,  // Bootloader Version

                // Strobe
                67, // Default Flash Rate
                64, // Strobe Volume
                65, // Strobe Volume Level
                66, // Strobe Volume Units
                71, // Strobe Peak Volume
                72, // Strobe Ambient Volume
                73, // Strobe Ambient Volume
                74, // Strobe Peak Volume
                126, // Strobe Error Tone
                56, // Strobe Current Fault Tone

                // Network
                169, // Mac B
                131, // Watchdog Current
                57, // Strobe Current Volume
                58, // Strobe Current Peak Volume
                59, // Strobe Current Ambient Volume

                // Config IP Address
                92, // DHCP Status
                54, // Current DHCP 
                55, // Current IPv4 Setting
            };

        // Items to be excluded are unchangable and not parsed from csv.
        private static readonly string[] jsonExcludedItems =
            new string[]
            {
                // Unchangable
                "Hostname",
                "IPv4Enabled",
                "DeviceID",

                "Model",
                "ProductSerial",
                "ApplicationVersion",

                // Audio
                "SpeakerType",
                "MicType",

                // Strobe
                "StrobeType",

                // Display
                "DisplayType",

                // Unused
                "WorkOrder",
                "TestDate",
                "PCBSerial",
                "CurrentTime",

                // Config IP Address
                "Groups",
                "Servers",
            };

        /// <summary>
        /// Lazy iterator: nothing is parsed until the result is enumerated, a parse error is thrown
        /// at that point, and each new enumeration parses the text again. A null or other device
        /// type, or a file type other than .xml or .json, yields an empty sequence.
        /// </summary>
        public IEnumerable<ConfigCategoryViewModel> GetConfigEntries(string deviceType, string fileType, string configFileContents)
        {
            switch (deviceType?.ToLower())
            {
                case "ipx":
                    {
                        // Retrieve values from xml file
                        if (fileType?.ToLower() == ".xml")
                        {
                            var doc = XElement.Parse(configFileContents);
                            // One child not named ConfigItem is enough to treat every child as a
                            // category; a document with no children falls to the flat branch and
                            // yields nothing.
                            var els = doc.Elements().ToList();

                            // XML has categories
                            if (els.Any(e => e.Name.LocalName != "ConfigItem"))
                                foreach (var categoryEl in els)
                                {
                                    // In the categorized layout each category is yielded even when
                                    // none of its items produce an entry.
                                    var category = new ConfigCategoryViewModel()
                                    {
                                        Category = categoryEl.Name.LocalName,
                                    };
                                    foreach (var itemEl in categoryEl.Elements("ConfigItem"))
                                    {
                                        // ID and Value may be missing here; only a blank Name
                                        // skips the item.
                                        var id = itemEl.Attribute("ID")?.Value;
                                        var name = itemEl.Element("Name")?.Value;
                                        var value = itemEl.Element("Value")?.Value;
                                        // Keeps every child except Name, including Value, so
                                        // BuildConfigFile can write the item's value markup back
                                        // unchanged; these elements stay attached to the parsed
                                        // document.
                                        var valueEls = itemEl.Elements().Where(e => e.Name.LocalName != "Name").ToList();
                                        // Example: an item with ID "8" gets Selectable false
                                        // because 8 is in xmlExcludedItems, while an item with ID
                                        // "9" stays selectable.
                                        if (!string.IsNullOrWhiteSpace(name))
                                            category.Entries.Add(new ConfigEntryViewModel()
                                            {
                                                Id = id,
                                                Description = name,
                                                Value = value,
                                                IsSelected = false,
                                                ValueElements = valueEls,
                                                Selectable = !xmlExcludedItems.Any(i => i.ToString() == id),
                                            });
                                    }
                                    yield return category;
                                }
                            else
                            {
                                // XML doesn't have cateogories
                                foreach (var itemEl in doc.Elements("ConfigItem"))
                                {
                                    var id = itemEl.Attribute("ID")?.Value;
                                    var name = itemEl.Element("Name")?.Value;
                                    var value = itemEl.Element("Value")?.Value;
                                    var valueEls = itemEl.Elements().Where(e => e.Name.LocalName != "Name").ToList();
                                    // Flat layout: each ConfigItem gets its own "General" category
                                    // holding at most one entry, so several yielded categories can
                                    // share that name.
                                    var category = new ConfigCategoryViewModel() { Category = "General" };
                                    List<ConfigEntryViewModel> list = new List<ConfigEntryViewModel>();
                                    // Unlike the categorized branch, an item needs a non-blank ID,
                                    // a non-blank Name and a Value element; an item that fails
                                    // leaves the list empty and no category is yielded for it.
                                    if (!string.IsNullOrWhiteSpace(id)
                                     && !string.IsNullOrWhiteSpace(name)
                                     && value is object)
                                        list.Add(new ConfigEntryViewModel
                                        {
                                            Description = name,
                                            Id = id,
                                            IsSelected = false,
                                            Value = value,
                                            ValueElements = valueEls,
                                            Selectable = !xmlExcludedItems.Any(i => i.ToString() == id),
                                        });
                                    category.Entries.AddRange(list);
                                    if (category.Entries.Any()) yield return category;
                                }
                            }
                        }
                        else if (fileType?.ToLower() == ".json")
                        {
                            // Top-level properties are categories; the children of each category's
                            // value are cast to JProperty, so that value needs to be a JSON
                            // object, and array items would throw InvalidCastException.
                            JObject doc = JObject.Parse(configFileContents);
                            List<JProperty> els = doc.Properties().ToList();
                            foreach (var categoryEl in els)
                            {
                                var category = new ConfigCategoryViewModel()
                                {
                                    Category = categoryEl.Name,
                                };
                                foreach (JProperty itemEl in categoryEl.Value)
                                {
                                    var name = itemEl.Name;
                                    // ToString gives a string value's text without quotes and a
                                    // nested object or array as indented JSON.
                                    var value = itemEl.Value;
                                    // A property's only child is its value token, so
                                    // JsonValueElements[0].Parent leads back to this JProperty
                                    // when the file is rebuilt.
                                    var valueEls = itemEl.Children().ToList();
                                    // All JSON entries share the ID "0"; exclusion is by exact,
                                    // case-sensitive property name, so "Hostname" is not
                                    // selectable while "hostname" would be.
                                    if (!string.IsNullOrWhiteSpace(name))
                                        category.Entries.Add(new ConfigEntryViewModel()
                                        {
                                            Id = 0.ToString(),
                                            Description = name,
                                            Value = value.ToString(),
                                            IsSelected = false,
                                            JsonValueElements = valueEls,
                                            Selectable = !jsonExcludedItems.Any(i => i == name),
                                        });
                                }
                                yield return category;
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns null for a null or non-ipx device type, an empty string for ipx with an
        /// unsupported file type, and otherwise the document text; only entries with IsSelected set
        /// are written.
        /// </summary>
        public string BuildConfigFile(string deviceType, string fileType, IEnumerable<ConfigCategoryViewModel> configEntries)
        {
            switch (deviceType?.ToLower())
            {
                case "ipx":
                    {
                        // Parse values into xml file
                        if (string.Equals(fileType, ".xml", System.StringComparison.OrdinalIgnoreCase))
                        {
                            // Every category gets an element here, even one with no selected
                            // entries, and its Category text must be a valid XML name or the
                            // XElement constructor throws.
                            var doc = new XElement("IPModuleConfiguration");
                            foreach (var category in configEntries)
                            {
                                var categoryEl = new XElement(category.Category);
                                foreach (var item in category.Entries.Where(e => e.IsSelected))
                                {
                                    var itemEl = new XElement("ConfigItem");
                                    itemEl.Add(new XAttribute("ID", item.Id));
                                    itemEl.Add(new XElement("Name", item.Description));
                                    // Value elements from parsing still belong to the parsed
                                    // document, so LINQ to XML adds copies of them; only an entry
                                    // with null ValueElements gets a single Value element from its
                                    // Value text, and an empty list writes no value at all.
                                    if (item.ValueElements is object)
                                        foreach (var valueEl in item.ValueElements)
                                            itemEl.Add(valueEl);
                                    else
                                        itemEl.Add(new XElement("Value", item.Value));
                                    categoryEl.Add(itemEl);
                                }
                                doc.Add(categoryEl);
                            }
                            // XElement.ToString gives indented XML without an XML declaration.
                            return doc.ToString();
                        }
                        else if (string.Equals(fileType, ".json", System.StringComparison.OrdinalIgnoreCase))
                        {
                            JObject json_object = new JObject();
                            foreach (var category in configEntries)
                            {
                                // Categories whose SelectionCount is not above zero are left out
                                // entirely, unlike the XML branch.
                                if (category.SelectionCount > 0)
                                {
                                    JObject category_object = new JObject();
                                    foreach (var item in category.Entries.Where(e => e.IsSelected))
                                        category_object.Add(item.JsonValueElements[0].Parent);
                                    json_object.Add(new JProperty(category.Category, category_object));
                                }
                            }
                            // Serialized without indentation, so the JSON comes out on one line.
                            return JsonConvert.SerializeObject(json_object);
                        }
                        break;
                    }
                default:
                    return null;
            }
            return "";
        }
    }
}
