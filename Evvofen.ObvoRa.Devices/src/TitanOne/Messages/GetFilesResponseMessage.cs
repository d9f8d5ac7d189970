/*
 * Turns the HTTP reply listing files into a message with a Valid flag and a Files list. It is
 * built only through Create, since the constructor is private. Create checks the status,
 * deserializes the body as an array of objects and converts each item with
 * TitanOneFile.TryDeserialize.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class GetFilesResponseMessage : TitanOneResponseMessage
    {
        private GetFilesResponseMessage(HttpResponseMessage message) : base(message)
        {
        }

        public Boolean Valid { get; private set; }
        public IList<TitanOneFile> Files { get; private set; }

        public static GetFilesResponseMessage Create(HttpResponseMessage message, JoinableTaskFactory tf)
        {
            GetFilesResponseMessage response = new GetFilesResponseMessage(message);

            // On a non-OK status Files stays null rather than empty, so callers must check Valid
            // before reading it.
            if ( message.StatusCode != HttpStatusCode.OK )
            {
                response.Valid = false;

                return response;
            }

            var dataObject = message.Content.DeserializeArrayOfObject(tf);
            response.Files = new List<TitanOneFile>();
            // Items that TitanOneFile.TryDeserialize rejects are skipped without error, and Valid
            // is still set to true; for example, three items with one bad one give Valid true and
            // two files.
            foreach ( var item in dataObject )
            {
                if ( TitanOneFile.TryDeserialize (item, out TitanOneFile file) )
                {
                    response.Files.Add(file);
                }
            }
            response.Valid = true;

            return response;
        }
    }
}
