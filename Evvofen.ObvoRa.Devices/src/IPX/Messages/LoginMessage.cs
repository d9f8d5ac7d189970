/*
 * Builds the login and logout requests. Login POSTs to /authentication with HTTP Basic credentials
 * and an empty body. Logout DELETEs /authentication/ followed by the serialized token.
 */
using Evvofen.ObvoRa.Devices.IPX.Model;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public class LoginMessage : IPXRequestMessage
    {
        public LoginMessage(string username, string password)
         : base(HttpMethod.Post, "/authentication")
        {
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("username and/or password");
            // Basic scheme encoding: user "a" and password "b" give the UTF-8 bytes of "a:b",
            // which encode to "YTpi".
            var basicBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            Headers.Authorization = new AuthenticationHeaderValue("Basic", basicBase64);
            Content = new StringContent(string.Empty);
            Content.Headers.ContentLength = 0;
        }
    }

    public class LogoutMessage : IPXRequestMessage
    {
        public LogoutMessage(Guid authorizationToken)
         : base(HttpMethod.Delete, "/authentication/" + ModelHelpers.Serialize(authorizationToken))
        {
        }
    }
}
