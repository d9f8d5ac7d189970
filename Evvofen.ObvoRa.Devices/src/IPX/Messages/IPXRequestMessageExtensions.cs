/*
 * Builds a second IPXRequestMessage from an existing one, carrying over method, URI, version,
 * headers and properties, and giving it a fresh GUID request id.
 */
using System;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public static class IPXRequestMessageExtensions
    {
        /// <summary>
        /// The copy and the original point to the same HttpContent object, so the body is shared,
        /// not duplicated.
        /// </summary>
        public static IPXRequestMessage Copy(this IPXRequestMessage message)
        {
            // Create the copy
            var copy = new IPXRequestMessage
            {
                Content = message.Content,
                Method = message.Method,
                RequestUri = message.RequestUri,
                Version = message.Version
            };
            // Copy the headers
            foreach (var header in message.Headers)
            {
                copy.Headers.Add(header.Key, header.Value);
            }
            // Copy the property bag
            foreach (var property in message.Properties)
            {
                copy.Properties.Add(property.Key, property.Value);
            }
            // Assign a new request id
            copy.XRequestID = Guid.NewGuid().ToString();
            return copy;
        }
    }
}
