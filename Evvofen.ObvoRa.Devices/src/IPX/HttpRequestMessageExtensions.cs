/*
 * Adds a bearer Authorization header to an outgoing request, taking the token from an
 * IPXAuthentication and throwing InvalidOperationException when it is not authenticated or has no
 * token.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Evvofen.ObvoRa.Devices.IPX.Components;
using Evvofen.ObvoRa.Devices.IPX.Model;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public static class HttpRequestMessageExtensions
    {
        public static void Authenticate(this HttpRequestMessage message, IPXAuthentication authentication)
        {
            if (!authentication.Authenticated || !authentication.Token.HasValue)
            {
                throw new InvalidOperationException("The connection is not authenticated");
            }

            // The token is serialized and its braces are removed before it becomes the bearer
            // value.
            message.Headers.Authorization = new AuthenticationHeaderValue(
                "Bearer",
                ModelHelpers.Serialize(authentication.Token.Value).Replace("{", "").Replace("}", ""));
        }
    }
}
