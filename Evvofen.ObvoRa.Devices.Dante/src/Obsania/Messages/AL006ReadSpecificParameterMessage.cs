/*
 * Asks a device for a run of consecutive parameters, given the first parameter and a count. The
 * request body is the start, the count and a zero byte. GetPropertiesAsync sends it to IP with the
 * given ports and lock and a three-second timeout. It then passes the reply to ReadRun, which
 * turns it into a parameter-to-value map.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Microsoft.VisualStudio.Threading;
using System.Net;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006ReadSpecificParameterMessage : ObsaniaUDPMessage
    {
        public new ushort Port { get; private set; } = 0;

        internal AL006ReadSpecificParameterMessage(IPAddress ip, AccParameter start, int total)
        {
            Start = start;
            Total = total;
            IP = ip;
        }

        protected override AccHeader Header => AccHeader.ACC_HEADER_READ;

        protected override AccCommand Command => AccCommand.ReadSpecifyParameters;

        protected override ushort PayloadSize => 11;
        public AccParameter Start { get; }
        public int Total { get; }
        public IPAddress IP { get; private set; }

        protected override byte[] BuildPayload()
        {
            var buf = new List<byte>();
            // BitConverter yields host byte order, so reversing sends the high byte first on a
            // little-endian host: Start 0x0102 goes out as 01 02. Total is cast to ushort, so
            // values above 65535 wrap.
            buf.AddRange(BitConverter.GetBytes((ushort)Start).Reverse());
            buf.AddRange(BitConverter.GetBytes((ushort)Total).Reverse());
            buf.Add(0);
            return buf.ToArray();
        }

        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(ushort sendport, ushort receiveport, AsyncSemaphore CommunicationLocker, bool addResponse)
        {
            var payload = await SendUDPMessageAsync(IP, sendport, receiveport, CommunicationLocker, TimeSpan.FromMilliseconds(3000)).ConfigureAwait(false);
            return ReadRun(payload);
        }

        /// <summary>
        /// Reads a reply to this request (the AL003M twin gets the same reply over conmon).
        /// </summary>
        internal static Dictionary<AccParameter, byte> ReadRun(byte[] payload)
        {
            // A reply that is null, no longer than 11 bytes, or without 0xED at index 10 throws
            // instead of returning an empty map.
            if (payload != null && payload.Length > 11 && payload[10] == 0xED)
            {
                // After thirteen bytes are dropped, bytes 0–1 hold the first parameter number and
                // bytes 2–3 the count, both high byte first.
                payload = payload.Skip(13).ToArray();
                var start = (payload[0] << 8) + payload[1];
                var length = (payload[2] << 8) + payload[3];
                var ret = new Dictionary<AccParameter, byte>();
                // With start 16 and length 3, parameters 16, 17 and 18 take bytes 4, 5 and 6. A
                // count larger than the remaining bytes throws IndexOutOfRangeException.
                for (var i = 0; i < length; i++)
                {
                    ret[(AccParameter)(ushort)(start + i)] = payload[4 + i];
                }
                return ret;
            }
            throw new Exception("invalid length for specify parameters response packet");
        }
    }
}
