/*
 * Builds TitanOne request messages for POST and DELETE whose body is the given object serialized
 * through ModelHelpers. It also releases a request reference held by the caller.
 */
using System.Net.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public static class MessageHelpers
    {
        /// <summary>
        /// Because the reference is passed by ref, the method clears the caller's variable, so a
        /// second call does nothing. A null reference is ignored.
        /// </summary>
        public static void DisposeAndNull(ref TitanOneRequestMessage message)
        {
            if (message != null)
            {
                message.Dispose();
                message = null;
            }
        }

        public static TitanOneRequestMessage CreatePostMessage(string path, object content)
        {
            var json = ModelHelpers.Serialize(content);

            return new TitanOneRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(json),
            };
        }

        public static TitanOneRequestMessage CreateDeleteMessage(string path, object content)
        {
            var json = ModelHelpers.Serialize(content);

            return new TitanOneRequestMessage(HttpMethod.Delete, path)
            {
                Content = new StringContent(json),
            };
        }
    }
}
