// Stand-in for an SNMP/CobraNet device's SNMPv1 agent: answers get and set requests on
// 127.0.0.1:161 from a table of object values.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Tests
{
    internal sealed class SnmpAgentStandIn : IDisposable
    {
        public const byte OctetString = 0x04, Integer = 0x02, IpAddress = 0x40, TimeTicks = 0x43;

        private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 161));

        /// <summary>Object values by OID: BER tag and content bytes.</summary>
        public ConcurrentDictionary<string, (byte Tag, byte[] Content)> Values { get; } = new ConcurrentDictionary<string, (byte, byte[])>();

        public SnmpAgentStandIn() => _ = Task.Run(ServeAsync);

        public void Dispose() => _udp.Dispose();

        private async Task ServeAsync()
        {
            while (true)
            {
                UdpReceiveResult request;
                try { request = await _udp.ReceiveAsync().ConfigureAwait(false); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                byte[] reply = Answer(request.Buffer);
                await _udp.SendAsync(reply, reply.Length, request.RemoteEndPoint).ConfigureAwait(false);
            }
        }

        private byte[] Answer(byte[] datagram)
        {
            var message = new Reader(datagram).Read(0x30);
            long version = message.ReadInteger();
            byte[] community = message.Bytes(0x04);
            byte pduType = message.PeekTag();
            var pdu = message.Read(pduType);
            long requestId = pdu.ReadInteger();
            pdu.ReadInteger();
            pdu.ReadInteger();
            var list = pdu.Read(0x30);
            var bindings = new List<(string Oid, byte Tag, byte[] Content)>();
            int errorStatus = 0, errorIndex = 0;
            while (!list.AtEnd)
            {
                var binding = list.Read(0x30);
                string oid = DecodeOid(binding.Bytes(0x06));
                byte tag = binding.PeekTag();
                byte[] content = binding.Bytes(tag);
                if (pduType == 0xA3)
                    Values[oid] = (tag, content);
                else if (Values.TryGetValue(oid, out var stored))
                    (tag, content) = stored;
                else if (errorStatus == 0)
                {
                    errorStatus = 2; // noSuchName
                    errorIndex = bindings.Count + 1;
                }
                bindings.Add((oid, tag, content));
            }

            byte[] varbinds = Tlv(0x30, bindings.SelectMany(b => Tlv(0x30, Tlv(0x06, EncodeOid(b.Oid)).Concat(Tlv(b.Tag, b.Content)).ToArray())).ToArray());
            byte[] response = Tlv(0xA2, Tlv(0x02, Int(requestId)).Concat(Tlv(0x02, Int(errorStatus))).Concat(Tlv(0x02, Int(errorIndex))).Concat(varbinds).ToArray());
            return Tlv(0x30, Tlv(0x02, Int(version)).Concat(Tlv(0x04, community)).Concat(response).ToArray());
        }

        public static byte[] Int(long value)
        {
            var bytes = new List<byte>();
            do { bytes.Insert(0, (byte)value); value >>= 8; }
            while (!(value == 0 && bytes[0] < 0x80) && !(value == -1 && bytes[0] >= 0x80));
            return bytes.ToArray();
        }

        private static byte[] Tlv(byte tag, byte[] content)
        {
            var ms = new MemoryStream();
            ms.WriteByte(tag);
            if (content.Length < 0x80) ms.WriteByte((byte)content.Length);
            else { ms.WriteByte(0x82); ms.WriteByte((byte)(content.Length >> 8)); ms.WriteByte((byte)content.Length); }
            ms.Write(content, 0, content.Length);
            return ms.ToArray();
        }

        private static string DecodeOid(byte[] c)
        {
            var parts = new List<long> { c[0] / 40, c[0] % 40 };
            long v = 0;
            for (int i = 1; i < c.Length; i++)
            {
                v = (v << 7) | (uint)(c[i] & 0x7F);
                if ((c[i] & 0x80) == 0) { parts.Add(v); v = 0; }
            }
            return string.Join(".", parts);
        }

        private static byte[] EncodeOid(string oid)
        {
            var n = oid.Split('.').Select(long.Parse).ToArray();
            var bytes = new List<byte> { (byte)(n[0] * 40 + n[1]) };
            foreach (long part in n.Skip(2))
            {
                var chunk = new List<byte> { (byte)(part & 0x7F) };
                for (long p = part >> 7; p > 0; p >>= 7) chunk.Insert(0, (byte)(0x80 | (p & 0x7F)));
                bytes.AddRange(chunk);
            }
            return bytes.ToArray();
        }

        private sealed class Reader
        {
            private readonly byte[] _buffer;
            private int _position;
            private readonly int _end;

            public Reader(byte[] buffer, int offset = 0, int end = -1)
            {
                _buffer = buffer;
                _position = offset;
                _end = end < 0 ? buffer.Length : end;
            }

            public bool AtEnd => _position >= _end;

            public byte PeekTag() => _buffer[_position];

            public Reader Read(byte tag)
            {
                byte[] content = ReadContent(tag, out int start);
                return new Reader(_buffer, start, start + content.Length);
            }

            public byte[] Bytes(byte tag) => ReadContent(tag, out _);

            public long ReadInteger()
            {
                byte[] c = ReadContent(0x02, out _);
                long v = (sbyte)c[0];
                for (int i = 1; i < c.Length; i++) v = (v << 8) | c[i];
                return v;
            }

            private byte[] ReadContent(byte tag, out int start)
            {
                if (_buffer[_position] != tag) throw new InvalidDataException($"tag {_buffer[_position]:X2}, expected {tag:X2}");
                _position++;
                int length = _buffer[_position++];
                if (length >= 0x80)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int i = 0; i < count; i++) length = (length << 8) | _buffer[_position++];
                }
                start = _position;
                _position += length;
                return _buffer.Skip(start).Take(length).ToArray();
            }
        }
    }
}
