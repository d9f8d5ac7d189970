/*
 * Parses the reply to a login request into a Valid flag and an optional session token. It is built
 * only through Create, which requires an OK status and a usable "token" field in the deserialized
 * body.
 */
using System;
using System.Net;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class LoginResponseMessage : TitanOneResponseMessage
    {
        public Boolean Valid { get; private set; }

        public Guid? Token { get; private set; }

        private LoginResponseMessage(HttpResponseMessage message)
            : base(message)
        {
        }

        public static LoginResponseMessage Create(HttpResponseMessage message, JoinableTaskFactory tf)
        {
            LoginResponseMessage response = new LoginResponseMessage(message);

            if ( message.StatusCode != HttpStatusCode.OK )
            {
                response.Valid = false;

                return response;
            }

            var dataObject = message.Content.DeserializeObject(tf);

            // Each early return below leaves Valid false and Token null. This happens when the key
            // is missing, when its text is not a GUID, or when it is Guid.Empty.
            if ( dataObject.ContainsKey("token") == false )
                return response;

            // The value is converted with ToString before parsing, so any value whose text form is
            // a GUID is accepted.
            if ( Guid.TryParse(dataObject["token"].ToString(), out Guid token) == false )
                return response;

            if ( token == Guid.Empty )
                return response;

            response.Token = token;
            response.Valid = true;

            return response;
        }
    }
}
