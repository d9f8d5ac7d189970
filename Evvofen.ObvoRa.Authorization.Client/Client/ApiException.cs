// Part of the authorization REST client, written for Evvofen.ObvoRa.SMC.Web (the repository lacks it).
using System;

namespace Evvofen.ObvoRa.Authorization.Client.Client
{
    /// <summary>
    /// A call the service answered with an error status, or that did not reach the service.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(int errorCode, string message, Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        /// <summary>The HTTP status; 0 when the service was not reached.</summary>
        public int ErrorCode { get; }
    }
}
