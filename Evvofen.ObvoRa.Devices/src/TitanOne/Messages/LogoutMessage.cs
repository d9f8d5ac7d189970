/*
 * Builds the DELETE request that ends a session, placing the token, formatted by
 * ModelHelpers.Serialize, in the /authentication path.
 */
using System;
using System.Net.Http;

using Evvofen.ObvoRa.Devices.TitanOne.Model;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class LogoutMessage : TitanOneRequestMessage
    {
        public LogoutMessage(Guid authorizationToken)
            : base(HttpMethod.Delete, $"/authentication/{ModelHelpers.Serialize(authorizationToken)}")
        { }
    }
}
