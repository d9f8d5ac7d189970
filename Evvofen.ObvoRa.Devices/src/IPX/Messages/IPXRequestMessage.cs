using System;
using System.Linq;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    /// <summary>
    /// Base for all IPX requests: an HTTP request that carries an X-Request-ID header, so that the
    /// answer coming back over the WebSocket can be matched to it. The IPX counterpart of
    /// TitanOneRequestMessage; the id is kept as the header's text.
    /// </summary>
    public class IPXRequestMessage : HttpRequestMessage
    {
        private const string RequestIdHeader = "X-Request-ID";

        /// <summary>
        /// Null when the header is missing; setting null removes it.
        /// </summary>
        public string XRequestID
        {
            get => Headers.TryGetValues(RequestIdHeader, out var values) ? values?.FirstOrDefault() : null;
            set
            {
                Headers.Remove(RequestIdHeader);
                if (value != null)
                    Headers.Add(RequestIdHeader, value);
            }
        }

        /// <summary>
        /// Defaults to a GET of the root path.
        /// </summary>
        public IPXRequestMessage()
            : this(HttpMethod.Get, "/")
        {
        }

        public IPXRequestMessage(HttpMethod method, string requestUri)
            : base(method, requestUri)
        {
            XRequestID = Guid.NewGuid().ToString();
        }
    }
}
