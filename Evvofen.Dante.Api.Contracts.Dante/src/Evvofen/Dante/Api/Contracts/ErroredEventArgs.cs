/*
 * Generic error event arguments, parameterized by the error code type. ErrorCode and ErrorMessage
 * are get-only, so they are fixed once the object is constructed.
 */
using System;

namespace Evvofen.Dante.Api.Contracts {
    
    public class ErroredEventArgs<TErrorCode> : EventArgs {
        public TErrorCode ErrorCode { get; }
        public string ErrorMessage { get; }

        public ErroredEventArgs(TErrorCode errorCode, string errorMessage) {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
    }
}
