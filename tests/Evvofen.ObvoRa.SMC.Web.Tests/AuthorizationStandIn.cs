// A plain stand-in for the maker's authorization REST service on 127.0.0.1: one user "jdoe"
// (password "secret", hashed the AspNet.Identity way) holding the claim "Configure" for "Local"
// and the claim "Remote" for another value; any other user is 404. Every call must carry basic
// authentication.
using System;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.AspNet.Identity;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    internal sealed class AuthorizationStandIn
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string passwordHash = new PasswordHasher().HashPassword("secret");

        public AuthorizationStandIn()
        {
            BasePath = "http://127.0.0.1:" + SmcWeb.FreePort() + "/authorization/api/";
            listener.Prefixes.Add(BasePath);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BasePath { get; }

        private void Serve()
        {
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath.Substring("/authorization/api/".Length);

                string body = null;
                if (context.Request.Headers["Authorization"]?.StartsWith("Basic ", StringComparison.Ordinal) != true)
                    context.Response.StatusCode = 401;
                else if (path == "users/jdoe")
                    body = "{\"UserId\":\"1\",\"UserName\":\"jdoe\",\"FirstName\":\"John\",\"LastName\":\"Doe\",\"PasswordHash\":\"" + passwordHash + "\"}";
                else if (path == "users/jdoe/claims")
                    body = "[{\"ClaimName\":\"Configure\",\"ClaimValues\":[\"Local\"]},{\"ClaimName\":\"Remote\",\"ClaimValues\":[\"Site2\"]}]";
                else
                    context.Response.StatusCode = 404;

                if (body != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }
    }
}
