/*
 * Adds a Bearer authorization header to an outgoing HTTP request, taking the token from a TitanOne
 * authentication state.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Devices.TitanOne.Model;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public static class HttpRequestMessageExtensions
    {
        public static void Authenticate(this HttpRequestMessage message, TitanOneAuthentication authentication)
        {
            // Both checks are needed because Token is nullable, and reading Value without a token
            // would throw.
            if (!authentication.Authenticated || !authentication.Token.HasValue)
            {
                throw new System.InvalidOperationException("The connection is not authenticatd");
            }

            // The header carries the token in the form that ModelHelpers.Serialize produces.
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", ModelHelpers.Serialize(authentication.Token.Value));
        }
    }

}
