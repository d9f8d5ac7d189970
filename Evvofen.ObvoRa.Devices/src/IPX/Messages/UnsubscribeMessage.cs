/*
 * Builds a DELETE request to /subscription/{id}, e.g. /subscription/7 for id 7.
 */
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public class UnsubscribeMessage : IPXRequestMessage
    {
        public UnsubscribeMessage(int subscriptionId) : base(HttpMethod.Delete, $"/subscription/{subscriptionId}")
        {
        }
    }
}
