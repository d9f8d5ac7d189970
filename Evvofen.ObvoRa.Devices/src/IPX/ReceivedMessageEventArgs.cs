/*
 * Event data for one complete received message: the response deserialized from its text, plus the
 * receive loop's JoinableTaskFactory that handlers pass to content deserialization.
 */
using System;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public class ReceivedMessageEventArgs : EventArgs
    {
        public HttpResponseMessage Response { get; }

        public JoinableTaskFactory TaskFactory { get; }

        public ReceivedMessageEventArgs(HttpResponseMessage response, JoinableTaskFactory taskFactory)
        {
            Response = response;
            TaskFactory = taskFactory;
        }
    }
}
