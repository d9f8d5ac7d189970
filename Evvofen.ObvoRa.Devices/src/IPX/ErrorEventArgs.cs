/*
 * Event data holding an error message, raised through IPXConnection's Errored event.
 */
using System;

namespace Evvofen.ObvoRa.Devices.IPX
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
