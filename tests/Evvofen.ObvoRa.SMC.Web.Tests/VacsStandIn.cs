// A plain stand-in for the vACS service's special-command socket, which the code reaches on
// 127.0.0.1:3047: it records each message framed by byte 2 and byte 4 and answers with the given
// reply in the same framing.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    internal sealed class VacsStandIn : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 3047);
        private readonly string reply;

        public VacsStandIn(string reply)
        {
            this.reply = reply;
            // the fixed port is taken again by the next test
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public List<string> Messages { get; } = new List<string>();

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var received = new List<byte>();
                        int b;
                        while ((b = stream.ReadByte()) >= 0 && b != 4)
                            received.Add((byte)b);
                        lock (Messages)
                            Messages.Add(Encoding.UTF8.GetString(received.ToArray()));
                        var answer = Encoding.UTF8.GetBytes("\u0002" + reply + "\u0004");
                        stream.Write(answer, 0, answer.Length);
                        stream.ReadByte(); // the closing byte 3
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void Dispose() => listener.Stop();
    }
}
