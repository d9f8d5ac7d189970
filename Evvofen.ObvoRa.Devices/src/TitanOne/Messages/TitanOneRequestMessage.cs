/*
 * An HttpRequestMessage whose constructors all set an X-Request-ID header holding a GUID. The GUID
 * is generated fresh unless the caller supplies one, and the XRequestID property reads, replaces
 * or removes the header.
 */
using System;
using System.Linq;
using System.Net.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Model;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class TitanOneRequestMessage : HttpRequestMessage
    {
        public Guid? XRequestID
        {
            get
            {
                // Only the first header value is read. The result is null when the header is
                // absent, empty or not a GUID.
                if (!Headers.TryGetValues("X-Request-ID", out var values)) return null;
                if (values == null || !values.Any()) return null;
                var xstr = values.First();
                return Guid.TryParse(xstr, out var guid) ? guid : null;
            }
            set
            {
                if (!value.HasValue)
                    Headers.Remove("X-Request-ID");
                else
                {
                    // Removing the header first keeps it to a single value. The GUID is written in
                    // braced "B" form (32 hex digits with hyphens, inside braces), which
                    // Guid.TryParse in the getter accepts, so a value that is set reads back
                    // unchanged.
                    Headers.Remove("X-Request-ID");
                    Headers.Add("X-Request-ID", ModelHelpers.Serialize(value.Value));
                }
            }
        }

        /// <summary>
        /// Defaults to a GET of "/".
        /// </summary>
        public TitanOneRequestMessage()
            : this(HttpMethod.Get, "/")
        {
        }

        public TitanOneRequestMessage(HttpMethod method, Uri requestUri)
            : base(method, requestUri)
        {
            this.XRequestID = Guid.NewGuid();
        }

        public TitanOneRequestMessage(HttpMethod method, string requestUri)
            : base(method, requestUri)
        {
            this.XRequestID = Guid.NewGuid();
        }

        public TitanOneRequestMessage(HttpMethod method, Uri requestUri, Guid requestId)
            : base(method, requestUri)
        {
            this.XRequestID = requestId;
        }

        public TitanOneRequestMessage(HttpMethod method, string requestUri, Guid requestId)
            : base(method, requestUri)
        {
            this.XRequestID = requestId;
        }

        public TitanOneRequestMessage(HttpMethod method, string requestUri, HttpContent content)
            : base(method, requestUri)
        {
            this.XRequestID = Guid.NewGuid();
            this.Content = content;
        }
    }
}
