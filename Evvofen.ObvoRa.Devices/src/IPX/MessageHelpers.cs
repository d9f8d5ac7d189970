/*
 * Builds POST and DELETE IPX request messages whose body is the given content serialized by
 * ModelHelpers and sent as UTF-8 application/json; the two builders differ only in HTTP method.
 */
using System.Net.Http;
using System.Text;
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Model;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public static class MessageHelpers
    {
        public static IPXRequestMessage CreatePostMessage(string path, object content)
        {
            return new IPXRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(ModelHelpers.Serialize(content), Encoding.UTF8, "application/json")
            };
        }

        public static IPXRequestMessage CreateDeleteMessage(string path, object content)
        {
            return new IPXRequestMessage(HttpMethod.Delete, path)
            {
                Content = new StringContent(ModelHelpers.Serialize(content), Encoding.UTF8, "application/json")
            };
        }
    }
}
