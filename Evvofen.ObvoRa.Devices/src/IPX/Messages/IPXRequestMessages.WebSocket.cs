/*
 * Pairs a raw HTTP response with its parsed payload of type TResponseModel; both are set once in
 * the constructor and are read-only afterwards.
 */
using Evvofen.ObvoRa.Devices.IPX.Model;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public class WebSocketResponse<TResponseModel>
    {
        public WebSocketResponse(HttpResponseMessage response, TResponseModel payload)
        {
            Message = response;
            Payload = payload;
        }

        public HttpResponseMessage Message { get; }
        public TResponseModel Payload { get; }
    }
}
