/*
 * Holds the port numbers for the primary and firmware connections, turns addresses and endpoints
 * into WebSocket URIs, and builds an authorization string by RSA-encrypting a fixed constant.
 * Encrypt takes the public key as base64 text that decodes to PEM. It parses the PEM with
 * BouncyCastle, converts the key into .NET RSA parameters and returns the ciphertext as base64.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public static class IPXHelpers
    {
        public const int PrimaryPort = 7436;
        public const int FirmwarePort = 1764;

        private const string PublicKeyPem =
            "LS0tLS1CRUdJTiBQVUJMSUMgS0VZLS0tLS0KTUlHZk1BMEdDU3FHU0liM0RRRUJBUVVBQTRHTkFEQ0JpUUtCZ1FEclhUbUlza251Vld3YjBuS1ZyNWpDNWJHcgp2cTd1SWhiY2c3YkJRRFZWVnYvZUZZUkFLVUxZK0J6bEZFVU9yR1RTODZGMnFhTml4ZU9rUHJXWngxdC9PdFdCCm1NMDZIc0NsM212WGJkdElOekdObGFaY1ltMjJHTERqY0NoMk4xU2wvUzREcWUwRjRnOElBQzdoSEdQUmJmVzMKZzBJWjMwcVlvSU5FS1ZPaTFRSURBUUFCCi0tLS0tRU5EIFBVQkxJQyBLRVktLS0tLQo=";

        private const string secret = "<AUTHORIZATION_SECRET>";

        public static Uri ToIPXUri(this IPAddress address, int port)
        {
            return ToIPXUri(new IPEndPoint(address, port));
        }

        public static Uri ToIPXUri(this IPEndPoint endpoint)
        {
            return new Uri($"ws://{endpoint}/");
        }

        public static bool IsResponse()
        {
            return false;
        }

        public static bool IsNotification()
        {
            return false;
        }

        /// <summary>
        /// The result depends only on the key passed in. PKCS#1 v1.5 padding is randomized, so two
        /// calls with the same key return different strings.
        /// </summary>
        public static string GenerateAuthorization(string Pem)
        {
            return Encrypt(Pem, secret);
        }

        private static string Encrypt(string pem, string inputText)
        {
            var data = Convert.FromBase64String(pem);
            using (var reader = new StringReader(Encoding.UTF8.GetString(data)))
            {
                // set up the provider
                var pemReader =
                    (RsaKeyParameters)new PemReader(reader).ReadObject();
                var param = DotNetUtilities.ToRSAParameters(pemReader);
                var cryptoServiceProvider = new RSACryptoServiceProvider();
                cryptoServiceProvider.ImportParameters(param);
                // Passing false selects PKCS#1 v1.5 padding, which caps the UTF-8 input at the
                // key's byte length minus 11.
                return Convert.ToBase64String(cryptoServiceProvider.Encrypt(Encoding.UTF8.GetBytes(inputText), false));
            }
        }
    }
}
