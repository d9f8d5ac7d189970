// Stand-in for an Atmosphere zone mixer's JSON-RPC WebSocket (port 1235) on 127.0.0.1: a minimal
// WebSocket server that answers the auth challenge, "get" of the project name and wallplate
// lists, and takes "set" of the project name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Evvofen.Atmosphere.Devices.Tests
{
    internal sealed class AtmosphereStandIn : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 1235);

        public AtmosphereStandIn(string projectName)
        {
            ProjectName = projectName;
            _listener.Start();
            Task.Run(AcceptAsync);
        }

        public string ProjectName { get; private set; }

        public List<string> AuthReplies { get; } = new List<string>();

        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public void DropConnections()
        {
            lock (_clients) _clients.ForEach(c => c.Close());
        }

        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients) _clients.Add(client);
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    Handshake(stream);
                    string text;
                    while ((text = ReadFrame(stream)) != null)
                    {
                        var message = JObject.Parse(text);
                        var reply = Handle((string)message["method"], message["params"]);
                        if (message["id"] != null)
                        {
                            WriteFrame(stream, new JObject { ["jsonrpc"] = "2.0", ["id"] = message["id"], ["result"] = reply }.ToString());
                        }
                        else if (reply is JObject notification)
                        {
                            WriteFrame(stream, notification.ToString());
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            }
        }

        private JToken Handle(string method, JToken parameters)
        {
            var p = parameters is JArray array ? array.FirstOrDefault() : parameters;
            switch (method)
            {
                case "auth":
                    // The first auth asks for a challenge; the answer to it is let in.
                    var answer = (string)p?["auth"];
                    if (answer != null)
                    {
                        AuthReplies.Add(answer);
                    }
                    return AuthResp(answer == null ? "challenge-1" : "Welcome!");
                case "get":
                    if ((string)p["obj"] == "Project Info" && (string)p["param"] == "Project Name")
                    {
                        return new JArray(new JObject { ["obj"] = "Project Info", ["param"] = "Project Name", ["str"] = ProjectName });
                    }
                    return new JArray();
                case "set":
                    if ((string)p["obj"] == "Project Info" && (string)p["param"] == "Project Name")
                    {
                        ProjectName = (string)p["str"];
                    }
                    return null;
                default:
                    return null;
            }
        }

        private static JObject AuthResp(string text) =>
            new JObject { ["jsonrpc"] = "2.0", ["method"] = "authResp", ["params"] = new JArray(new JObject { ["resp"] = text }) };

        private static void Handshake(Stream stream)
        {
            var request = new StringBuilder();
            while (!request.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0) throw new IOException("closed");
                request.Append((char)b);
            }
            var key = request.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None)
                .First(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase)).Substring(18).Trim();
            var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            stream.Write(response, 0, response.Length);
        }

        private static string ReadFrame(Stream stream)
        {
            var text = new List<byte>();
            while (true)
            {
                var head = ReadExactly(stream, 2);
                int opcode = head[0] & 0x0F;
                long length = head[1] & 0x7F;
                if (length == 126) { var l = ReadExactly(stream, 2); length = (l[0] << 8) | l[1]; }
                else if (length == 127) { var l = ReadExactly(stream, 8); length = l.Aggregate(0L, (a, b) => (a << 8) | b); }
                var mask = (head[1] & 0x80) != 0 ? ReadExactly(stream, 4) : new byte[4];
                var payload = ReadExactly(stream, (int)length);
                for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];
                if (opcode == 8) return null;
                if (opcode == 9 || opcode == 10) continue;
                text.AddRange(payload);
                if ((head[0] & 0x80) != 0) return Encoding.UTF8.GetString(text.ToArray());
            }
        }

        private static void WriteFrame(Stream stream, string text)
        {
            var payload = Encoding.UTF8.GetBytes(text);
            var frame = new List<byte> { 0x81 };
            if (payload.Length < 126) frame.Add((byte)payload.Length);
            else { frame.Add(126); frame.Add((byte)(payload.Length >> 8)); frame.Add((byte)payload.Length); }
            frame.AddRange(payload);
            lock (stream) stream.Write(frame.ToArray(), 0, frame.Count);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new IOException("closed");
                read += n;
            }
            return buffer;
        }

        public void Dispose() => _listener.Stop();
    }
}
