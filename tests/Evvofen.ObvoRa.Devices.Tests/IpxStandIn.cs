// Stand-in for an IPX speaker's control port: a WebSocket server on 127.0.0.1:7436 that takes
// the HTTP requests the speaker's API carries as text messages and answers each one as an HTTP
// response text carrying the same X-Request-ID.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Tests
{
    internal sealed class IpxStandIn : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 7436);

        /// <summary>Requests received as (method and path, headers and body text).</summary>
        public ConcurrentQueue<(string RequestLine, string Text)> Requests { get; } = new ConcurrentQueue<(string, string)>();

        /// <summary>The JSON body answered for a request line, or null for 404.</summary>
        public Func<string, string> Api { get; set; } = _ => null;

        public IpxStandIn()
        {
            _listener.Start();
            _ = Task.Run(AcceptAsync);
        }

        public void Dispose() => _listener.Stop();

        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string key = null;
                for (string line; !string.IsNullOrEmpty(line = ReadLine(stream));)
                    if (line.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                        key = line.Substring(18).Trim();
                string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                byte[] handshake = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                stream.Write(handshake, 0, handshake.Length);
                try
                {
                    while (true)
                    {
                        string request = ReadTextMessage(stream);
                        if (request == null) return;
                        string reply = Answer(request);
                        WriteText(stream, reply);
                    }
                }
                catch (IOException) { }
            }
        }

        private string Answer(string request)
        {
            string[] lines = request.Split('\n');
            string[] first = lines[0].Split(' ');
            // Mono reads the API's relative paths ("/config?save") as file URIs
            // ("file:///config%3Fsave"); the path is taken back out of them.
            string requestLine = first[0] + " " + (first[1].StartsWith("file://") ? Uri.UnescapeDataString(first[1].Substring(7)) : first[1]);
            string id = lines.Select(l => l.Split(new[] { ':' }, 2)).Where(p => p.Length == 2 && p[0].Trim() == "X-Request-ID").Select(p => p[1].Trim()).FirstOrDefault();
            Requests.Enqueue((requestLine, request));
            string body = Api(requestLine);
            // A speaker answers a save only once it has written its settings, a moment later.
            if (requestLine == "POST /system/save") System.Threading.Thread.Sleep(200);
            string status = body == null ? "404 Not Found" : "200 OK";
            return "HTTP/1.1 " + status + "\nX-Request-ID: " + id + "\n\n" + (body ?? "");
        }

        private static string ReadLine(Stream stream)
        {
            var sb = new StringBuilder();
            for (int b; (b = stream.ReadByte()) >= 0 && b != '\n';)
                if (b != '\r') sb.Append((char)b);
            return sb.ToString();
        }

        private static string ReadTextMessage(Stream stream)
        {
            var payload = new MemoryStream();
            while (true)
            {
                int b0 = stream.ReadByte(), b1 = stream.ReadByte();
                if (b0 < 0 || b1 < 0 || (b0 & 0x0F) == 0x8) return null;
                long length = b1 & 0x7F;
                if (length == 126) length = (stream.ReadByte() << 8) | stream.ReadByte();
                else if (length == 127) { length = 0; for (int i = 0; i < 8; i++) length = (length << 8) | (uint)stream.ReadByte(); }
                byte[] mask = (b1 & 0x80) != 0 ? ReadExactly(stream, 4) : new byte[4];
                byte[] data = ReadExactly(stream, (int)length);
                for (int i = 0; i < data.Length; i++) data[i] ^= mask[i % 4];
                payload.Write(data, 0, data.Length);
                if ((b0 & 0x80) != 0) return Encoding.UTF8.GetString(payload.ToArray());
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0) throw new IOException("closed");
            return buffer;
        }

        private static void WriteText(Stream stream, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            var frame = new MemoryStream();
            frame.WriteByte(0x81);
            if (data.Length < 126) frame.WriteByte((byte)data.Length);
            else { frame.WriteByte(126); frame.WriteByte((byte)(data.Length >> 8)); frame.WriteByte((byte)data.Length); }
            frame.Write(data, 0, data.Length);
            lock (stream) stream.Write(frame.ToArray(), 0, (int)frame.Length);
        }
    }
}
