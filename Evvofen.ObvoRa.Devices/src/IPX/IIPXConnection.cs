/*
 * A connection to an IPX at one address. SendMessage returns a bool, incoming messages raise
 * ReceivedMessage, and failures raise Errored.
 */
namespace Evvofen.ObvoRa.Devices.IPX
{
    using System;
    using System.Net;
    using System.Net.Http;

    public interface IIPXConnection
    {
        IPAddress Address { get; }

        bool SendMessage(HttpRequestMessage message);

        event EventHandler<ReceivedMessageEventArgs> ReceivedMessage;

        event EventHandler Errored;
    }
}
