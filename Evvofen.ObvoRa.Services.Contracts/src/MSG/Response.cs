using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    /// <summary>
    /// Result of an MSG request: the status code and message of SimpleResponse, which the older
    /// MSG contract returned.
    /// </summary>
    [DataContract(Namespace = "http://zendeza.com/")]
    public class Response : SimpleResponse
    {
        public Response()
        { }

        public Response(StatusCodes statusCode, string helpfulMessage)
            : base(statusCode, helpfulMessage)
        { }
    }
}
