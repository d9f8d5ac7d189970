// Stand-in for Lextm.SharpSnmpLib.Messaging.Listener: receives SNMP datagrams on its UDP bindings
// and lets the engine reply through the binding a request came in on.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
        private readonly Socket _socket;

        internal MessageReceivedEventArgs(byte[] data, IPEndPoint sender, Socket socket)
        {
            Data = data;
            Sender = sender;
            _socket = socket;
        }

        public byte[] Data { get; }

        public IPEndPoint Sender { get; }

        /// <summary>
        /// Sends a datagram back to the sender from the receiving socket.
        /// </summary>
        public void Reply(byte[] bytes)
        {
            try
            {
                _socket.SendTo(bytes, Sender);
            }
            catch (ObjectDisposedException)
            {
                // The listener stopped meanwhile.
            }
        }
    }

    public sealed class Listener : IDisposable
    {
        private readonly List<IPEndPoint> _endpoints = new List<IPEndPoint>();
        private readonly List<Socket> _sockets = new List<Socket>();
        private readonly List<Thread> _threads = new List<Thread>();

        /// <summary>
        /// The v3 users; kept as configuration only, since v3 requests are refused.
        /// </summary>
        public UserRegistry Users { get; set; }

        public bool Active { get; private set; }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public void AddBinding(IPEndPoint endpoint)
        {
            if (Active)
            {
                throw new InvalidOperationException("Stop the listener before adding a binding");
            }

            _endpoints.Add(endpoint);
        }

        /// <summary>
        /// Binds every endpoint and receives on a background thread for each.
        /// </summary>
        public void Start()
        {
            if (Active)
            {
                return;
            }

            try
            {
                foreach (var endpoint in _endpoints)
                {
                    var socket = new Socket(endpoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                    _sockets.Add(socket);
                    socket.Bind(endpoint);
                    var thread = new Thread(() => Receive(socket)) { IsBackground = true, Name = "SNMP listener " + endpoint };
                    _threads.Add(thread);
                }
            }
            catch
            {
                CloseAll();
                throw;
            }

            Active = true;
            _threads.ForEach(t => t.Start());
        }

        public void Stop()
        {
            if (!Active)
            {
                return;
            }

            Active = false;
            CloseAll();
        }

        public void Dispose() => Stop();

        private void CloseAll()
        {
            _sockets.ForEach(s => s.Close());
            foreach (var thread in _threads)
            {
                if (thread.IsAlive && thread != Thread.CurrentThread)
                {
                    thread.Join(1000);
                }
            }

            _sockets.Clear();
            _threads.Clear();
        }

        private void Receive(Socket socket)
        {
            var buffer = new byte[65535];
            while (true)
            {
                EndPoint remote = new IPEndPoint(socket.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                int count;
                try
                {
                    count = socket.ReceiveFrom(buffer, ref remote);
                }
                catch (SocketException)
                {
                    if (!Active)
                    {
                        return;
                    }

                    // e.g. an ICMP error for an earlier reply: keep listening.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                var data = new byte[count];
                Array.Copy(buffer, data, count);
                MessageReceived?.Invoke(this, new MessageReceivedEventArgs(data, (IPEndPoint)remote, socket));
            }
        }
    }
}
