/*
 * Reads and sets a request's X-Request-ID header and renders a whole request as HTTP-style text.
 * The getter returns the first header value, or null if there is none. SerializeAsync writes the
 * start line, the request headers and any lines the caller adds. It then writes the content
 * headers, a blank line and the body.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX.Model.Extensions
{
    public static class HttpRequestMessageExtensions
    {
        public static string XRequestID(this HttpRequestMessage message)
        {
            return message.Headers.TryGetValues("X-Request-ID", out var values) && values != null && values.Any() ?
                values.First() :
                null;
        }
        public static Guid XRequestID(this HttpRequestMessage message, Guid guid)
        {
            return message.Headers.XRequestID(guid);
        }
        public static async Task<string> SerializeAsync(this HttpRequestMessage message, Action<StringBuilder> addHeaders = null)
        {
            if (message == null) return null;
            var sb = new StringBuilder(64);
            sb.AppendFormat("{0} {1} HTTP/{2}\n", message.Method, message.RequestUri, message.Version);
            ModelHelpers.Serialize(message.Headers, sb);
            addHeaders?.Invoke(sb);
            if (message.Content != null)
            {
                ModelHelpers.Serialize(message.Content.Headers, sb);
                sb.Append("\n");
                sb.Append(await message.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            // The rewrite adds a space before the colon only on Bearer authorization lines; all
            // other text is left as built.
            return sb.ToString().Replace("Authorization: Bearer", "Authorization : Bearer");
        }
    }
}
