using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Converters
{
    /// <summary>
    /// A <see cref="JsonConverter"/> for <see cref="IDictionary{TKey,TValue}"/>s with unspecified
    /// key and value types, which initializes the object as
    /// a new instance of <see cref="Dictionary{TKey,TValue}"/>.
    /// </summary>
    /// <seealso cref="Newtonsoft.Json.Converters.CustomCreationConverter&lt;T&gt;" />
    public class DictionaryConverter : CustomCreationConverter<IDictionary<string, object>>
    {
        /// <summary>
        /// Creates an object which will then be populated by the serializer.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>The created object.</returns>
        public override IDictionary<string, object> Create(Type objectType)
        {
            // Always creates a plain Dictionary, whatever the requested type, so nested JSON
            // objects come back as string-keyed dictionaries instead of JObject.
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns><c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.</returns>
        public override bool CanConvert(Type objectType)
        {
            // Also accepting typeof(object) lets this converter handle untyped members, so nested
            // objects inside a dictionary are turned into dictionaries too.
            return objectType == typeof(object) || base.CanConvert(objectType);
        }

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader" /> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <returns>The object value.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Arrays are read as List<object>. Their elements go back through the serializer, so
            // nested objects in them are converted as well.
            if (reader.TokenType == JsonToken.StartArray)
            {
                return serializer.Deserialize<List<object>>(reader);
            }
            if (reader.TokenType == JsonToken.StartObject)
            {
                // Only a StartObject token is handed to the creation converter, which populates
                // the new Dictionary.
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }

            // if the next token is not an object then fall back on standard deserializer (strings, numbers etc)
            return serializer.Deserialize(reader);
        }
    }
}
