using System;
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;
using IpxExtensions = Evvofen.ObvoRa.Devices.IPX.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions
{
    /// <summary>
    /// The frame's JSON and HTTP helpers as extension methods. The frames speak the same
    /// HTTP-over-WebSocket protocol as the IPX speakers, so the work is done by the IPX extensions
    /// and by TitanOne's JsonHelpers.
    /// </summary>
    public static class ModelExtensions
    {
        public static IDictionary<string, object> DeserializeObject(this HttpContent content, JoinableTaskFactory tf) =>
            IpxExtensions.HttpContentExtensions.DeserializeObject(content, tf);

        public static IList<IDictionary<string, object>> DeserializeArrayOfObject(this HttpContent content, JoinableTaskFactory tf) =>
            IpxExtensions.HttpContentExtensions.DeserializeArrayOfObject(content, tf);

        public static Guid XRequestIDGuid(this HttpResponseMessage message) =>
            IpxExtensions.HttpResponseMessageExtensions.XRequestIDGuid(message);

        /// <summary>
        /// Whether the response answers the request, by X-Request-ID.
        /// </summary>
        public static bool For(this HttpResponseMessage response, HttpRequestMessage request) =>
            IpxExtensions.HttpResponseMessageExtensions.For(response, request);

        public static int GetInt(this IDictionary<string, object> json, string property, int defaultValue = default(int)) =>
            JsonHelpers.GetInt(json, property, defaultValue);

        public static List<int> GetIntList(this IDictionary<string, object> json, string property, List<int> defaultValue = null) =>
            JsonHelpers.GetIntList(json, property, defaultValue);

        public static List<string> GetStringList(this IDictionary<string, object> json, string property, List<string> defaultValue = null) =>
            JsonHelpers.GetStringList(json, property, defaultValue);
    }
}
