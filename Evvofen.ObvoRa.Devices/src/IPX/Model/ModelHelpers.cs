using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    /// <summary>
    /// Helper class for serialization
    /// </summary>
    public static class ModelHelpers
    {
        /// <summary>
        /// settings for json serialization
        /// </summary>
        static readonly JsonSerializerSettings SerializationSettings = new JsonSerializerSettings() {
            Converters = new List<JsonConverter> {new IsoDateTimeConverter { }},
            ContractResolver = new DefaultContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Serialize guid into string
        /// </summary>
        /// <param name="guid">A <see cref="Guid"/> value</param>
        /// <returns>The serialized form of the <see cref="Guid"/> type</returns>
        public static string Serialize(Guid guid) {
            // The "B" format wraps the 32 hex digits in braces with hyphens, for example
            // {00000000-0000-0000-0000-000000000000}, which is 38 characters.
            return guid.ToString("B");
        }


        /// <summary>
        /// Serialize a json object
        /// </summary>
        /// <param name="json">A object to be serialized.</param>
        public static string Serialize(IList<object> json) {
            // Every overload passes through ScrubJson, so the output is the pretty-spaced text and
            // not the raw serializer output.
            return ScrubJson(JsonConvert.SerializeObject(json, SerializationSettings));
        }


        /// <summary>
        /// Serialize a json object
        /// </summary>
        /// <param name="json">A object to be serialized.</param>
        public static string Serialize(IList<IDictionary<string,object>> json) {
            return ScrubJson(JsonConvert.SerializeObject(json, SerializationSettings));
        }


        /// <summary>
        /// Serialize a json object
        /// </summary>
        /// <param name="json">A object to be serialized.</param>
        public static string Serialize(IDictionary<string,object> json) {
            return ScrubJson(JsonConvert.SerializeObject(json, SerializationSettings));
        }


        /// <summary>
        /// Serialize a json object
        /// </summary>
        /// <param name="json">A object to be serialized.</param>
        public static string Serialize(object json) {
            // Overload resolution works on the static type, so a list held in an object variable
            // also lands here; the output is the same because all overloads share the settings.
            return ScrubJson(JsonConvert.SerializeObject(json, SerializationSettings));
        }

        /// <summary>
        /// Serialize http header
        /// </summary>
        /// <param name="headers">HTTP headers</param>
        /// <param name="sb">Stringbuilder to contain the serialized headers. </param>
        public static void Serialize(System.Net.Http.Headers.HttpHeaders headers, StringBuilder sb) {
            // Each header becomes one "Name: v1 v2" line ending in "\n"; several values join with
            // single spaces.
            foreach (KeyValuePair<string, IEnumerable<string>> header in headers) {
                // A Content-Type of application/cipher is written with no space after the colon,
                // unlike every other header.
                if ((header.Key == "Content-Type") && (header.Value.Any(v => v == "application/cipher"))) {
                    // Aggregate throws on an empty value list, so each header must carry at least
                    // one value.
                    sb.Append($"{header.Key}:{header.Value.Aggregate((a, b) => $"{a} {b}")}\n");
                }
                else
                    sb.Append($"{header.Key}: {header.Value.Aggregate((a,b)=>$"{a} {b}")}\n");
            }
        }

        // Add a space after the colon and comma between quoted values, to make it pretty format.
        static string ScrubJson(string json) {
            // Plain text replace: a string value that itself contains ":" or "," between quotes is
            // also changed, and number or bool values get no added space.
            return json.Replace("\":\"", "\": \"").Replace("\",\"", "\", \"");
        }
    }


}
