using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Evvofen.Communication.mDNS.Discovery.Tests
{
    /// <summary>
    /// Builds mDNS packets the way a responder writes them: a name already written once is written
    /// again as a compression pointer to it.
    /// </summary>
    public class MdnsPacket
    {
        private readonly List<byte> _data = new List<byte>();
        private readonly Dictionary<string, int> _names = new Dictionary<string, int>();

        public MdnsPacket(bool response, int answers, int additionals)
        {
            Short(0);
            Short(response ? 0x8400 : 0);
            Short(0);
            Short(answers);
            Short(0);
            Short(additionals);
        }

        private void Short(int value) => _data.AddRange(new[] { (byte)(value >> 8), (byte)value });

        private void Name(string name)
        {
            if (_names.TryGetValue(name, out var at))
            {
                Short(0xC000 | at);
                return;
            }
            _names[name] = _data.Count;
            var dot = name.IndexOf('.');
            var label = Encoding.UTF8.GetBytes(dot < 0 ? name : name.Substring(0, dot));
            _data.Add((byte)label.Length);
            _data.AddRange(label);
            if (dot < 0) _data.Add(0);
            else Name(name.Substring(dot + 1));
        }

        private MdnsPacket Record(string name, int type, Action data)
        {
            Name(name);
            Short(type);
            Short(1);
            _data.AddRange(new byte[] { 0, 0, 0x11, 0x94 });
            var lengthAt = _data.Count;
            Short(0);
            data();
            var length = _data.Count - lengthAt - 2;
            _data[lengthAt] = (byte)(length >> 8);
            _data[lengthAt + 1] = (byte)length;
            return this;
        }

        public MdnsPacket Ptr(string name, string target) => Record(name, 12, () => Name(target));

        public MdnsPacket A(string name, string ip) => Record(name, 1, () => _data.AddRange(IPAddress.Parse(ip).GetAddressBytes()));

        public MdnsPacket Txt(string name, params string[] entries) => Record(name, 16, () =>
        {
            foreach (var entry in entries.Select(Encoding.UTF8.GetBytes))
            {
                _data.Add((byte)entry.Length);
                _data.AddRange(entry);
            }
        });

        public byte[] ToArray() => _data.ToArray();

        /// <summary>
        /// Points the server's own receive callback at a loopback socket, as Start does for each
        /// interface address, and sends the packets to it.
        /// </summary>
        public static void Deliver(object server, string cancellerField, params MdnsPacket[] packets)
        {
            var type = server.GetType();
            type.GetField(cancellerField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server, new CancellationTokenSource());
            var callback = (AsyncCallback)Delegate.CreateDelegate(typeof(AsyncCallback), server,
                type.GetMethod("ReceiveCallback", BindingFlags.NonPublic | BindingFlags.Instance));
            var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            socket.BeginReceive(callback, socket);
            using (var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                foreach (var packet in packets.Select(p => p.ToArray()))
                    sender.Send(packet, packet.Length, (IPEndPoint)socket.Client.LocalEndPoint);
            }
        }
    }
}
