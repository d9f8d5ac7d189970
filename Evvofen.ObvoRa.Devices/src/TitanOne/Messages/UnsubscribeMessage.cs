/*
 * Builds a DELETE to /subscription/{id} for the given subscription id, with a fresh X-Request-ID.
 */
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class UnsubscribeMessage : TitanOneRequestMessage
    {
        public UnsubscribeMessage(int subscriptionId) : base(HttpMethod.Delete, $"/subscription/{subscriptionId}")
        {
        }
    }
}
