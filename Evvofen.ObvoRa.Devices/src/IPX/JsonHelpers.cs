/*
 * Reads typed values from a loosely typed JSON dictionary, where a property may be missing, null
 * or of another type. Each getter falls back to the caller's default when the key is absent, the
 * value is null or it can't be converted. Numbers are read by parsing the value's ToString() text
 * under the current culture's rules.
 */
using Evvofen.ObvoRa.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.IPX
{
    static class JsonHelpers
    {
        public static int GetInt(IDictionary<string, object> json, string property, int defaultValue = default(int))
        {
            return json.TryGetValue(property, out var value) && value != null
                && int.TryParse(value.ToString(), out var intValue) ? intValue : defaultValue;
        }

        public static float GetFloat(IDictionary<string, object> json, string property, float defaultValue = default(float))
        {
            return json.TryGetValue(property, out var value) && value != null
                && float.TryParse(value.ToString(), out var floatValue) ? floatValue : defaultValue;
        }

        /// <summary>
        /// Only a List&lt;object&gt; is read; null items stay null, and other items become their
        /// ToString() text.
        /// </summary>
        public static List<string> GetStringList(IDictionary<string, object> json, string property, List<string> defaultValue = default(List<string>))
        {
            return json.TryGetValue(property, out var value) && value != null
                && value is List<object> list
                    ? list.Select(o => o == null ? null : o is string ?  o as string : o.ToString()).ToList()
                    : defaultValue;
        }

        /// <summary>
        /// Items that don't parse are dropped, so ["1", "x", 3] gives [1, 3].
        /// </summary>
        public static List<int> GetIntList(IDictionary<string, object> json, string property, List<int> defaultValue = default(List<int>))
        {
            return json.TryGetValue(property, out var value) && value != null
                && value is List<object> list ? list.Aggregate(new List<int>(), (list, current) =>
                {
                    if (int.TryParse(current?.ToString(), out var intValue))
                    {
                        list.Add(intValue);
                    }

                    return list;
                }) : defaultValue;
        }

        /// <summary>
        /// Non-string values are converted through ToString() and logged at verbose level.
        /// </summary>
        public static string GetString(IDictionary<string, object> json, string property, string defaultValue = default(string))
        {
            if (json.TryGetValue(property, out var value) && value != null)
            {
                if (value is string stringValue)
                {
                    return stringValue;
                }

                Logger.Verbose("Converting non-string property via ToString(): {Value}", Logger.LogParams(value));
                return value.ToString();
            }

            return defaultValue;
        }
    }
}
