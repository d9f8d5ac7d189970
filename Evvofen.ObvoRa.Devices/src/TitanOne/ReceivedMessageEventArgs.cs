/*
 * Event data that pairs a received HTTP response with a JoinableTaskFactory. Both are set once in
 * the constructor and are read-only afterwards.
 */
using System;
using System.Net.Http;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.TitanOne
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
