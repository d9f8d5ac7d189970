/*
 * Supplies the extension methods the serializers use to write and read their XML format. Writing
 * goes through WriteInstanceValueString, which emits a child element that holds its text in a
 * value attribute, plus an optional instance number. The reading side mirrors this:
 * ReadValueString and ReadInstanceValueString find those attributes. The typed readers pass either
 * those attributes or a plain attribute through TryParse, so a missing, blank or unparseable value
 * comes back as null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;


namespace Evvofen.ObvoRa.Model.Serialization
{
    // Simplify returning from dictionaries that might not
    //  have the value 
    public static class XmlWriterExtensions
    {
        /// <summary>
        /// Returns the stored value, or null when the key is absent, since TVal is constrained to
        /// reference types.
        /// </summary>
        public static TVal Get<TKey, TVal>(this IDictionary<TKey, TVal> dict, TKey key) where TVal : class
        {
            dict.TryGetValue(key, out TVal val);

            return val;
        }

        /// <summary>
        /// Writes a standard Xml element entry into the file for our save format.
        /// </summary>
        public static void WriteInstanceValueString(this XmlWriter xtw, string element, int? instance, string value)
        {
            // Null, empty and whitespace-only values produce no element, so readers see such a
            // field as missing and get null.
            if (string.IsNullOrWhiteSpace(value))
            {
                // Skip emtpy values
                return;
            }

            try
            {
                xtw.WriteStartElement(element);
                if (instance.HasValue)
                {
                    xtw.WriteAttributeString("instance", instance.ToString());
                }

                xtw.WriteAttributeString("value", value);
            }
            finally
            {
                // Ending the element in finally keeps the writer's element nesting balanced even
                // if writing an attribute throws.
                xtw.WriteEndElement();
            }

        }

        /// <summary>
        /// Read in value of complex type
        /// </summary>
        /// <param name="xe">Parent element to search for child</param>
        /// <param name="element">xe/element</param>
        /// <param name="property">xe/element/@property</param>
        public static XAttribute ReadValueString(this XElement xe, string element, string property)
        {
            // Null-conditional access returns null when either the child element or the attribute
            // is absent. Only the first child with that name is examined.
            return xe.Element(element)?.Attribute(property);
        }

        /// <summary>
        /// Read in the "value" attribute of xe/element, as WriteInstanceValueString writes it
        /// </summary>
        public static XAttribute ReadValueString(this XElement xe, string element)
        {
            return xe.ReadValueString(element, "value");
        }

        /// <summary>
        /// Executes a Func on the ReadValueString output
        /// </summary>
        public static T ReadValue<T>(this XElement xe, string element, string property, Func<string, T> extractValue)
        {
            // The extractor is always called and receives null when the element or attribute is
            // missing, so every extractor must handle null.
            var strValue = xe.ReadValueString(element, property)?.Value;
            return extractValue(strValue);
        }
        /// <summary>
        /// Executes a Func on the value of the given attribute
        /// </summary>
        public static T ReadAttribute<T>(this XElement xe, string attribute, Func<string, T> extractValue)
        {
            // Follows the same null contract as ReadValue: the extractor receives null for a
            // missing attribute.
            var val = xe.Attribute(attribute)?.Value;
            return extractValue(val);
        }

        public static DateTime? ReadDateTime(this XElement xe, string element, string property)
        {
            return xe.ReadValue<DateTime?>(element, property, s =>
            {
                // DateTime.TryParse here uses the current culture, so the same text can parse
                // differently under different regional settings.
                if (string.IsNullOrWhiteSpace(s) || !DateTime.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static TimeSpan? ReadTimeSpan(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<TimeSpan?>(attribute, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !TimeSpan.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static float? ReadFloat(this XElement xe, string element, string property)
        {
            return xe.ReadValue<float?>(element, property, s =>
            {
                // float.TryParse without a format provider follows the current culture's number
                // format, and text that fails to parse returns null.
                if (string.IsNullOrWhiteSpace(s) || !float.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        /// <summary>
        /// Reads a plain attribute of xe rather than a child element, and otherwise parses exactly
        /// like the element overload.
        /// </summary>
        public static float? ReadFloat(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<float?>(attribute, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !float.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static double? ReadDouble(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<double?>(attribute, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !double.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static double? ReadDouble(this XElement xe, string element, string property)
        {
            return xe.ReadValue<double?>(element, property, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !double.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static int? ReadInt(this XElement xe, string element, string property)
        {
            return xe.ReadValue<int?>(element, property, s =>
            {
                // Whitespace-only text and non-integer text both give null. Values outside the int
                // range, such as 3000000000, also fail TryParse and give null.
                if (string.IsNullOrWhiteSpace(s) || !int.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static int? ReadInt(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<int?>(attribute, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !int.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static uint? ReadUint(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<uint?>(attribute, s =>
            {
                // uint.TryParse rejects negative numbers, so -1 yields null.
                if (string.IsNullOrWhiteSpace(s) || !uint.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        public static uint? ReadUint(this XElement xe, string element, string property)
        {
            return xe.ReadValue<uint?>(element, property, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !uint.TryParse(s, out var val2))
                {
                    return null;
                }

                return val2;
            });
        }

        public static bool? ReadBool(this XElement xe, string element, string property)
        {
            return xe.ReadValue<bool?>(element, property, s =>
            {
                // bool.TryParse accepts only True or False, ignoring case and surrounding
                // whitespace, so 1 or yes return null.
                if (string.IsNullOrWhiteSpace(s) || !bool.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }
        public static bool? ReadBool(this XElement xe, string attribute)
        {
            return xe.ReadAttribute<bool?>(attribute, s =>
            {
                if (string.IsNullOrWhiteSpace(s) || !bool.TryParse(s, out var val2))
                {
                    return null;
                }
                return val2;
            });
        }

        /// <summary>
        /// Returns the XAttribue on "element[instance=instance]/@property" else NULL
        /// </summary>
        /// <param name="instance">The XElement's "instance" attribute value</param>
        /// <param name="property">The Attribute to be retrieved.</param>
        public static XAttribute ReadInstanceValueString(this XElement xe, string element, int instance, string property)
        {
            // Children are scanned in document order and the first match wins. A child with no
            // instance attribute, or one that does not parse as int, counts as instance 1. For
            // example, with two Gain children, the first without instance and the second with
            // instance 2, asking for 1 returns the first and asking for 2 returns the second.
            foreach (var el in xe.Elements(element))
            {
                var inst = el.ReadInt("instance");

                if (inst != null)
                {
                    if (inst == instance)
                    {
                        // Returns that element's attribute, which may itself be null, and stops
                        // the search even if a later matching element has the property.
                        return el.Attribute(property);
                    }
                }
                else if (instance == 1)
                {
                    return el.Attribute(property);
                }

            }
            return null;
        }

        /// <summary>
        /// Returns the "value" XAttribue on "element[instance=instance]" else NULL
        /// </summary>
        public static XAttribute ReadInstanceValueString(this XElement xe, string element, int instance)
        {
            return xe.ReadInstanceValueString(element, instance, "value");
        }

        public static int? ReadInstanceValueInt(this XElement xe, string element, int instance)
        {
            // Reads the value attribute of the matching instance as an int, with the same null
            // results as the four-argument overload.
            return xe.ReadInstanceValueInt(element, instance, "value");
        }

        public static int? ReadInstanceValueInt(this XElement xe, string element, int instance, string property)
        {
            // Converting a null XAttribute to string gives null, and that null is returned before
            // any parsing.
            string val = (string)xe.ReadInstanceValueString(element, instance, property);
            if (val == null)
                return null;

            if (int.TryParse(val, out int num))
                return num;


            return null;
        }

        // Takes care of null reference on sub
        public static string ReadAttributeValue(this XElement xe, string attributeName)
        {
            // Gives null rather than throwing when the attribute is absent.
            return xe.Attribute(attributeName)?.Value;
        }

        /// <summary>
        /// Test if given element has any children elements have an attribute "value"
        /// 
        /// Used to preprocessor the xml data for an xml set we had where the source
        /// XML had errors.
        /// </summary>
        /// <param name="child">XName you wish to search for</param>
        public static XAttribute ReadValueAttributeFromChildElement(this XElement parent, XName child)
        {
            // Only the first child with the given name is checked, and its value attribute or null
            // is returned, the same result as ReadValueString with the value property.
            var childEl = parent.Element(child);
            if (childEl?.Attribute("value") != null)
            {
                return childEl.Attribute("value");
            }

            return null;
        }
    }
}
