/*
 * A connection to a TitanOne unit at one address. SendMessage returns a bool, incoming messages
 * raise ReceivedMessage, and failures raise Errored.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne
{
    using System;
    using System.Net;
    using System.Net.Http;

    public interface ITitanOneConnection 
    {
        IPAddress Address { get; }

        bool SendMessage(HttpRequestMessage message);

        event EventHandler<ReceivedMessageEventArgs> ReceivedMessage;

        event EventHandler Errored;
    }
}
