/*
 * Builds the POST /authentication request, which carries the credentials as an HTTP Basic
 * Authorization header and sends an empty body.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class LoginMessage : TitanOneRequestMessage
    {
        public LoginMessage(String username, String password)
            : base(HttpMethod.Post, $"/authentication")
        {
            // A null, empty or whitespace-only value for either argument throws before any header
            // is built.
            if ( String.IsNullOrWhiteSpace(username) ||
                 String.IsNullOrWhiteSpace(password)
            )
            {
                throw new ArgumentException("username and/or password");
            }

            // Basic credentials are username:password encoded as UTF-8 and then Base64; for
            // example, user "a" with password "b" gives "YTpi".
            String encodedAuthorization = Convert.ToBase64String( Encoding.UTF8.GetBytes( username + ":" + password ) );

            Headers.Authorization = new AuthenticationHeaderValue("Basic", encodedAuthorization);
            Content = new StringContent(String.Empty);
            Content.Headers.ContentLength = 0;
        }
    }
}
