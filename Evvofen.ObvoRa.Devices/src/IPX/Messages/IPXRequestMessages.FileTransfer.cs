/*
 * Builds the request messages for the device's /files endpoints and turns a file-fetch response
 * into a typed result. Each static property on FileTransferMessages creates a new message on every
 * read, so no two callers share an instance. GetFileResponseMessage.Create reads the body
 * synchronously through the JoinableTaskFactory, parses it as a JSON object, and passes that
 * dictionary to IPXFile.TryDeserialize.
 */
using Evvofen.ObvoRa.Devices.IPX.Components;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using IPXResponseMessage = Evvofen.ObvoRa.Devices.TitanOne.Messages.TitanOneResponseMessage;
using System.Net;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public static class FileTransferMessages
    {
        public static IPXRequestMessage GetAllFiles => new IPXRequestMessage(HttpMethod.Get, "/files");
        /// <summary>
        /// The filename is appended as given, with no escaping.
        /// </summary>
        public static IPXRequestMessage GetFile(string filename) => new IPXRequestMessage(HttpMethod.Get, "/files/" + filename);
        public static IPXRequestMessage DeleteAllFiles => new IPXRequestMessage(HttpMethod.Delete, "/files");
        public static IPXRequestMessage DeleteFile(string filename) => new IPXRequestMessage(HttpMethod.Delete, "/files/" + filename);
    }

    public class GetFileResponseMessage : IPXResponseMessage
    {
        private GetFileResponseMessage(HttpResponseMessage message) : base(message) { }
        public bool Valid { get; private set; } = false;
        public IPXFile File { get; private set; }
        public static GetFileResponseMessage Create(HttpResponseMessage message, JoinableTaskFactory tf)
        {
            // A non-OK status gives a response with Valid false and no File.
            if (message.StatusCode != HttpStatusCode.OK)
            {
                return new GetFileResponseMessage(message) { Valid = false };
            }
            var dict = message.Content.DeserializeObject(tf);
            // An OK status whose body IPXFile cannot parse gives null, not an invalid response, so
            // callers must check for both cases.
            return IPXFile.TryDeserialize(dict, out var file) ?
                new GetFileResponseMessage(message) { File = file, Valid = true } :
                null;
        }
    }
}
