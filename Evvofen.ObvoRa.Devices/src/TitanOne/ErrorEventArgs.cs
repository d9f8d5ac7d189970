/*
 * Event data that carries a single error message string, set once at construction.
 */
using System;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }
}
