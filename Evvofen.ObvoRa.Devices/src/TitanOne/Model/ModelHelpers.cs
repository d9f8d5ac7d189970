/*
 * Shared JSON and header serialization. Every object overload uses one settings instance, and
 * Serialize(Guid) gives the braced form used for X-Request-ID headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    public static class ModelHelpers
    {
        /// <summary>
        /// Property names become camelCase, dates are written in ISO 8601 form, and properties with
        /// null values are left out of the output.
        /// </summary>
        private static readonly JsonSerializerSettings SerializationSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Converters = new List<JsonConverter>
                    {
                        new IsoDateTimeConverter()
                    },
            NullValueHandling = NullValueHandling.Ignore
        };

        public static string Serialize(Guid guid)
        {
            // The "B" format gives 32 hex digits in hyphenated groups inside braces.
            return guid.ToString("B");
        }

        public static string Serialize(IList<object> json)
        {
            return JsonConvert.SerializeObject(json, SerializationSettings);
        }

        public static string Serialize(IList<IDictionary<string, object>> json)
        {
            return JsonConvert.SerializeObject(json, SerializationSettings);
        }

        public static string Serialize(IDictionary<string, object> json)
        {
            return JsonConvert.SerializeObject(json, SerializationSettings);
        }

        public static string Serialize(object json)
        {
            return JsonConvert.SerializeObject(json, SerializationSettings);
        }

        public static void Serialize(HttpHeaders headers, StringBuilder sb)
        {
            foreach (var h in headers)
            {
                // Each header becomes one line with its values joined by spaces. For example,
                // Accept with values a and b gives "Accept: a b\n".
                sb.Append(h.Key + ": " + h.Value.Aggregate((a, b) => a + " " + b) + "\n");
            }
        }
    }
}
