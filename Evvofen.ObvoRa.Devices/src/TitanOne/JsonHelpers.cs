/*
 * Reads typed values out of a loosely typed JSON dictionary. Each getter returns the caller's
 * default when the key is missing, the value is null, or the value cannot be converted. Scalars
 * are converted through ToString, so both a boxed number and a numeric string such as "42" parse
 * to 42.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    internal static class JsonHelpers
    {
        public static int GetInt(IDictionary<string, object> json, string property, int defaultValue = default(int))
        {
            return json.TryGetValue(property, out object value) && value != null && int.TryParse(value.ToString(), out int number) ? number : defaultValue;
        }

        public static float GetFloat(IDictionary<string, object> json, string property, float defaultValue = default(float))
        {
            // The parse uses the current culture's number format.
            return json.TryGetValue(property, out object value) && value != null && float.TryParse(value.ToString(), out float number) ? number : defaultValue;
        }

        public static List<string> GetStringList(IDictionary<string, object> json, string property, List<string> defaultValue = null)
        {
            // Only a List<object> is accepted, and any other collection type yields the default.
            // Null elements stay null in the result, and non-string elements become their ToString
            // text.
            return json.TryGetValue(property, out object obj) && obj != null && obj is List<object> value ? value.Select(o => o == null ? null : (o as string ?? o.ToString())).ToList() : defaultValue;
        }

        public static List<int> GetIntList(IDictionary<string, object> json, string property, List<int> defaultValue = null)
        {
            // Null or unparsable elements are dropped rather than defaulted, so [1, null, "x", 3]
            // yields [1, 3].
            return json.TryGetValue(property, out object obj) && obj != null && obj is List<object> value ? value.Aggregate(new List<int>(), (list, current) =>
            {
                if (current != null && int.TryParse(current.ToString(), out int number))
                {
                    list.Add(number);
                }

                return list;
            }) : defaultValue;
        }

        public static string GetString(IDictionary<string, object> json, string property, string defaultValue = null)
        {
            // A value that is not a string is returned as its ToString text, so a number 7 becomes
            // "7".
            return json.TryGetValue(property, out object obj) && obj != null ? (obj is string value ? value : obj.ToString()) : defaultValue;
        }
    }
}
