// (Copied from tests/Evvofen.Garrinor.Tests, where the talker itself is tested.)
// A plain stand-in for the local GarriNor service (i_base32.exe, not in the repository) and the
// devices behind it: it serves the "GarriNorPlusPipe" pipe, registers the client with a REG
// frame, records every NSD frame the client sends and lets the test answer as a device would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Tests
{
    public sealed class GarriNorServiceStandIn : IDisposable
    {
        public const byte RegistrationID = 3;

        private readonly NamedPipeServerStream pipe = new NamedPipeServerStream("GarriNorPlusPipe", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        private readonly object writeLock = new object();

        /// <summary>Sent frames as (device ip, object ID, message ID, message number, fields).</summary>
        public List<(string Ip, ushort ObjectID, ushort MessageID, ushort MessageNum, byte[] Fields)> Sent { get; } = new List<(string, ushort, ushort, ushort, byte[])>();

        /// <summary>The device's reply fields to a sent message, or null for no reply.</summary>
        public Func<ushort, ushort, byte[], byte[]> Device { get; set; } = (objectID, messageID, fields) => null;

        public GarriNorServiceStandIn()
        {
            // The talker starts the service program when it is not running; the program is not in
            // the repository, so a do-nothing script stands where the talker looks for it.
            Directory.CreateDirectory("c:/evvofen/services");
            File.WriteAllText("c:/evvofen/services/i_base32.exe", "#!/bin/sh\nexit 0\n");
            Process.Start("chmod", "+x c:/evvofen/services/i_base32.exe").WaitForExit();
            _ = Task.Run(Serve);
        }

        private async Task Serve()
        {
            await pipe.WaitForConnectionAsync();
            Write("REG", false, new[] { RegistrationID });
            var header = new byte[6];
            while (pipe.IsConnected)
            {
                if (!ReadExactly(header)) return;
                var body = new byte[(header[4] << 8) | header[5]];
                if (!ReadExactly(body)) return;
                var ip = new IPAddress(new[] { body[0], body[1], body[2], body[3] }).ToString();
                var objectID = BitConverter.ToUInt16(body, 7);
                var messageID = BitConverter.ToUInt16(body, 9);
                var messageNum = BitConverter.ToUInt16(body, 11);
                var fields = new byte[body.Length - 13];
                Buffer.BlockCopy(body, 13, fields, 0, fields.Length);
                lock (Sent) Sent.Add((ip, objectID, messageID, messageNum, fields));

                var reply = Device(objectID, messageID, fields);
                if (reply != null)
                    Push(ip, objectID, (ushort)(messageID | 0x8000), messageNum, reply);
            }
        }

        /// <summary>Passes a device's message to the client, as the service does.</summary>
        public void Push(string ip, ushort objectID, ushort messageID, ushort messageNum, byte[] fields)
        {
            // Incoming frames carry the device address as a host-order (little-endian) number,
            // as the talker reads it back with HostToNetworkOrder.
            var message = new List<byte>(IPAddress.Parse(ip).GetAddressBytes().Reverse()) { (byte)'E', (byte)'V', (byte)'V' };
            message.AddRange(BitConverter.GetBytes(objectID));
            message.AddRange(BitConverter.GetBytes(messageID));
            message.AddRange(BitConverter.GetBytes(messageNum));
            message.AddRange(fields);
            Write("NSD", true, message.ToArray());
        }

        private bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = pipe.Read(buffer, read, buffer.Length - read)) == 0) return false;
            return true;
        }

        private void Write(string type, bool incoming, byte[] payload)
        {
            var frame = new byte[6 + payload.Length];
            frame[0] = (byte)type[0]; frame[1] = (byte)type[1]; frame[2] = (byte)type[2];
            frame[3] = incoming ? (byte)0x80 : (byte)0;
            frame[4] = (byte)(payload.Length >> 8); frame[5] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 6, payload.Length);
            lock (writeLock) { pipe.Write(frame, 0, frame.Length); pipe.Flush(); }
        }

        public void Dispose() => pipe.Dispose();
    }
}
