/*
 * Reads X-Request-ID from responses and uses it to match a response to a request.
 */
using System;
using System.Linq;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Model.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        public static string XRequestID(this HttpResponseMessage message)
        {
            return message?.Headers != null && message.Headers.TryGetValues("X-Request-ID", out var values) && values != null && values.Any() ?
                values.First() :
                null;
        }
        public static Guid XRequestIDGuid(this HttpResponseMessage message)
        {
            var xid = message.XRequestID();
            // A missing header or one that is not a GUID gives Guid.Empty, not an exception.
            return xid != null && Guid.TryParse(xid, out var guid) ? guid : default;
        }
        public static bool For(this HttpResponseMessage response, HttpRequestMessage request)
        {
            var requestId = request.XRequestID();
            // The match tests whether the trimmed response id ends with the request id, so
            // "abc-123" matches "123". A request without an id matches nothing.
            return requestId != null && (response.XRequestID()?.Trim().EndsWith(requestId) ?? false);
        }
    }
}
