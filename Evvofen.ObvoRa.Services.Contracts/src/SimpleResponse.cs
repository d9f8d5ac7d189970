/*
 * Status reply with a code and an optional message. The parameterless constructor yields NoError
 * with a null message. Because it derives from JsonSerializableDTO, it also carries the type-name
 * member.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class SimpleResponse : JsonSerializableDTO
    {
        public SimpleResponse()
            : this(StatusCodes.NoError, null)
        { }

        public SimpleResponse(StatusCodes statusCode, string helpfulMessage)
        {
            Code = statusCode;
            HelpfulMessage = helpfulMessage;
        }

        [DataMember]
        public StatusCodes Code { get; set; }

        [DataMember]
        public string HelpfulMessage { get; set; }
    }
}
