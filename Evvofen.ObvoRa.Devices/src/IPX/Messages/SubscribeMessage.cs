using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using IPXResponseMessage = Evvofen.ObvoRa.Devices.TitanOne.Messages.TitanOneResponseMessage;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    /// <summary>
    /// The IPX counterpart of TitanOne's SubscribeMessage, which IPXSubscription sends: a JSON
    /// array of topic names posted to /subscription, or to /subscription/{id} to update an
    /// existing subscription.
    /// </summary>
    public class SubscribeMessage : IPXRequestMessage
    {
        public SubscribeMessage(IEnumerable<string> subscriptions)
            : this("/subscription", subscriptions)
        {
        }

        public SubscribeMessage(int subscriptionId, IEnumerable<string> subscriptions)
            : this($"/subscription/{subscriptionId}", subscriptions)
        {
        }

        private SubscribeMessage(string requestUri, IEnumerable<string> subscriptions)
            : base(HttpMethod.Post, requestUri)
        {
            Content = new StringContent(JsonConvert.SerializeObject(subscriptions?.ToList() ?? new List<string>()));
            Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        }

        /// <summary>
        /// Reply to a subscribe request; a 200 carries the id the device gave the subscription.
        /// </summary>
        public class ResponseWithId : IPXResponseMessage
        {
            public bool Valid { get; private set; }
            public int? Id { get; private set; }

            /// <summary>
            /// A non-200 reply is valid without an id; a 200 without a numeric "id" is not valid.
            /// </summary>
            public static ResponseWithId Create(HttpResponseMessage message, JoinableTaskFactory tf)
            {
                var response = new ResponseWithId(message);
                if (message.StatusCode != HttpStatusCode.OK)
                {
                    response.Valid = true;
                    return response;
                }
                var json = message.Content.DeserializeObject(tf);
                if (json != null && json.TryGetValue("id", out var value) && int.TryParse(value?.ToString(), out var id))
                {
                    response.Id = id;
                    response.Valid = true;
                }
                return response;
            }

            private ResponseWithId(HttpResponseMessage message) : base(message)
            {
            }
        }
    }
}
