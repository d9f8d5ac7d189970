/*
 * Writes a GUID into the X-Request-ID request header using ModelHelpers.Serialize and returns that
 * same GUID.
 */
using System;
using System.Net.Http.Headers;

namespace Evvofen.ObvoRa.Devices.IPX.Model.Extensions
{
    public static class HttpRequestHeadersExtensions
    {
        public static Guid XRequestID(this HttpRequestHeaders headers, Guid guid)
        {
            headers.Add("X-Request-ID", ModelHelpers.Serialize(guid));
            return guid;
        }
    }
}
