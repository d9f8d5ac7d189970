/*
 * Thrown by the talker's pipe write, wrapping the IOException raised when the pipe breaks.
 */
using System;

namespace Evvofen.Garrinor
{
    public class InitializationException : Exception
    {

        public InitializationException(string message) : base(message)
        {
        }

        public InitializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
