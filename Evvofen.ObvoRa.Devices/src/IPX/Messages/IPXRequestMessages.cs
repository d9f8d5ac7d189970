/*
 * Defines two fixed-route IPX requests: a DELETE of /auth/key/wsa, and a POST to
 * /authentication_key that carries the given encrypted key as the Authorization header.
 */
using Evvofen.ObvoRa.Devices.IPX.Model;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public class DeleteKeyMessage : IPXRequestMessage
    {
        public DeleteKeyMessage()
         : base(HttpMethod.Delete, "/auth/key/wsa")
        {
        }
    }

    public class Sb327LoginMessage : IPXRequestMessage
    {
        public Sb327LoginMessage(string encryptedAuthKey)
         : base(HttpMethod.Post, "/authentication_key")
        {
            if (string.IsNullOrWhiteSpace(encryptedAuthKey)) throw new ArgumentException("INVALID KEY");
            Headers.TryAddWithoutValidation("Authorization", encryptedAuthKey);
            // The empty string body with ContentLength set to 0 makes the POST declare an explicit
            // zero length.
            Content = new StringContent(string.Empty);
            Content.Headers.ContentLength = 0;
        }
    }
}
