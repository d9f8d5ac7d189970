/*
 * Exception type that carries only a message string.
 */
using System;

namespace Evvofen.Garrinor
{
    public class NotRegisteredException : Exception
    {
        public NotRegisteredException( string message) : base(message)
        {
        }
    }
}
