/*
 * Builds POST requests that create or update a subscription, carrying the subscription names as a
 * JSON string array in the body. Constructors without an id post to /subscription, and those with
 * an id post to /subscription/{id}. A null list is replaced by an empty one, so the body is "[]".
 * ResponseWithId reads the reply and exposes a parsed numeric id along with whether the reply
 * counted as valid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class SubscribeMessage : TitanOneRequestMessage
    {
        /// <summary>
        /// Gets the requested list of subscriptions.
        /// </summary>
        public async Task<List<string>> GetSubscriptionsAsync()
        {
            if (Content == null) return null;
            return JsonConvert.DeserializeObject<List<string>>(
                await Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        public void SetSubscriptions(List<string> value)
        {
            // A null list removes the body entirely and disposes the old content. Any other list,
            // including an empty one, is serialized and labelled application/json.
            if (value == null)
            {
                Content?.Dispose();
                Content = null;
                return;
            }
            Content = new StringContent(JsonConvert.SerializeObject(value));
            Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        }

        public SubscribeMessage() : this(Enumerable.Empty<string>())
        {
        }

        public SubscribeMessage(IEnumerable<string> subscriptions)
            : base(HttpMethod.Post, string.Format("/subscription"))
        {
            var list = subscriptions?.ToList() ?? new List<string>();
            SetSubscriptions(list);
        }
        public SubscribeMessage(int subscriptionId)
            : this(subscriptionId, Enumerable.Empty<string>())
        {
        }

        public SubscribeMessage(int subscriptionId, IEnumerable<string> subscriptions)
            : this($"/subscription/{subscriptionId}", subscriptions)
        {
        }

        protected SubscribeMessage(string requestUri, IEnumerable<string> subscriptions)
            : base(HttpMethod.Post, requestUri)
        {
            var list = subscriptions?.ToList() ?? new List<string>();
            SetSubscriptions(list);
        }

        public class ResponseWithId : TitanOneResponseMessage
        {
            /// <summary>
            /// True for any non-OK reply, and for an OK reply that carries a parsable id.
            /// </summary>
            public bool Valid { get; private set; }
            public int? Id { get; private set; }

            public static ResponseWithId Create(HttpResponseMessage message, JoinableTaskFactory tf)
            {
                var response = new ResponseWithId(message);
                if (message.StatusCode != HttpStatusCode.OK)
                {
                    // just means we didn't get what we asked for, but that's still valid
                    response.Valid = true;
                    return response;
                }
                var json = message.Content.DeserializeObject(tf);
                // A 200 reply counts as valid only when it has an id. A missing key, or a value
                // whose text is not an integer, leaves Valid false and Id null. For example, an id
                // of 42 or "42" both become 42 through ToString and int.TryParse.
                if (!json.ContainsKey("id")) return response;
                if (!int.TryParse(json["id"].ToString(), out var id)) return response;
                response.Id = id;
                response.Valid = true;
                return response;
            }

            private ResponseWithId(HttpResponseMessage message) : base(message)
            {
            }
        }
    }
}
