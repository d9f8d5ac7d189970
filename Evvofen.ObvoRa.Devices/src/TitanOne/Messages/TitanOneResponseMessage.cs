/*
 * Wraps an HttpResponseMessage and exposes its status, its reason phrase and the X-Request-ID
 * header parsed as a GUID. A null message throws ArgumentNullException at construction.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class TitanOneResponseMessage
    {
        public HttpResponseMessage ResponseMessage { get; }

        public string ReasonPhrase => this.ResponseMessage.ReasonPhrase;

        public HttpStatusCode StatusCode => this.ResponseMessage.StatusCode;

        public Guid? XRequestID
        {
            get
            {
                if (!this.ResponseMessage.Headers.TryGetValues("X-Request-ID", out var values)) return null;
                // Stricter than the request side: more than one header value also gives null, as
                // does an absent, empty or non-GUID header.
                if (values == null || !values.Any() || values.Count() > 1) return null;
                var xstr = values.First();
                return Guid.TryParse(xstr, out var guid) ? guid : null;
            }
        }

        public TitanOneResponseMessage(HttpResponseMessage message)
        {
            this.ResponseMessage = message ?? throw new ArgumentNullException("message");
        }
    }
}
