using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Converters
{
    /// <summary>
    /// A <see cref="JsonConverter"/> for <see cref="IEnumerable{T}"/>s which tries to fit the data
    /// into a <see cref="List{T}"/>
    /// </summary>
    /// <seealso cref="Newtonsoft.Json.Converters.CustomCreationConverter&lt;T&gt;" />
    public class EnumerableConverter : CustomCreationConverter<List<object>>
    {
        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns><c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.</returns>
        public override bool CanConvert(Type objectType)
        {
            // IEnumerable<object> targets are also claimed, so they are filled as List<object>.
            return objectType == typeof(IEnumerable<object>) || base.CanConvert(objectType);
        }

        /// <summary>
        /// Creates an object which will then be populated by the serializer.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>The created object.</returns>
        public override List<object> Create(Type objectType)
        {
            // Always a List<object>, so elements keep whatever runtime types the serializer
            // produced.
            return new List<object>();
        }
    }
}
