/*
 * Turns the HTTP reply for a single file into a message whose Valid flag and File property report
 * whether the body parsed. Create is the only way to build one, since the constructor is private.
 * It checks the status, deserializes the content into an object using the supplied
 * JoinableTaskFactory, and hands that object to TitanOneFile.TryDeserialize.
 */
using System;
using System.Net;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class GetFileResponseMessage : TitanOneResponseMessage
    {
        public Boolean Valid { get; private set; }
        public TitanOneFile File { get; private set; }

        public static GetFileResponseMessage Create(HttpResponseMessage message, JoinableTaskFactory tf)
        {
            GetFileResponseMessage response = new GetFileResponseMessage(message);

            // On a non-OK status Valid is false and File stays null.
            if ( message.StatusCode != HttpStatusCode.OK )
            {
                response.Valid = false;

                return response;
            }

            var dataObject = message.Content.DeserializeObject(tf);

            // If parsing fails, Valid keeps its default of false and File stays null, so callers
            // see the same result as for a non-OK status.
            if ( TitanOneFile.TryDeserialize (dataObject, out TitanOneFile file) != true )
                return response;

            response.File = file;
            response.Valid = true;

            return response;
        }

        private GetFileResponseMessage(HttpResponseMessage message) : base(message)
        {
        }
    }
}
