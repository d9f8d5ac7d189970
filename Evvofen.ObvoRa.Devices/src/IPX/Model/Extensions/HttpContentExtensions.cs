/*
 * Parses HTTP bodies as JSON into loosely typed dictionaries and lists. The three named helpers
 * all go through Deserialize. It blocks on ReadAsStringAsync via the given JoinableTaskFactory,
 * then runs Json.NET with the project's EnumerableConverter and DictionaryConverter.
 */
using System.Collections.Generic;
using System.Net.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Converters;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Devices.IPX.Model.Extensions
{
    public static class HttpContentExtensions
    {
        public static IDictionary<string, object> DeserializeObject(this HttpContent content, JoinableTaskFactory tf)
        {
            return Deserialize<IDictionary<string, object>>(content, tf);
        }
        public static IList<object> DeserializeArray(this HttpContent content, JoinableTaskFactory tf)
        {
            return Deserialize<IList<object>>(content, tf);
        }
        public static IList<IDictionary<string, object>> DeserializeArrayOfObject(this HttpContent content, JoinableTaskFactory tf)
        {
            return Deserialize<IList<IDictionary<string, object>>>(content, tf);
        }
        public static TJson Deserialize<TJson>(this HttpContent content, JoinableTaskFactory tf) where TJson : class
        {
            // Null content yields null, so callers of every helper must handle a null result.
            if (content == null) return null;
            var str = tf.Run(content.ReadAsStringAsync);
            // Asking for string returns the raw body text without any JSON parsing.
            if (typeof(TJson) == typeof(string))
                return str as TJson;
            var converters = new JsonConverter[] { new EnumerableConverter(), new DictionaryConverter() };
            return JsonConvert.DeserializeObject<TJson>(str, converters);
        }
    }
}
