// A plain stand-in for the beacon device: an HttpListener on 127.0.0.1 that records each request
// and answers with the status and body the test sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.Beacon.Communication.Tests
{
    public sealed class BeaconStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public ushort Port { get; } = FreePort();
        public int StatusCode { get; set; } = 200;
        public string ResponseBody { get; set; } = "";
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();

        public BeaconStandIn()
        {
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (Requests) Requests.Add((context.Request.HttpMethod, context.Request.Url.AbsolutePath, reader.ReadToEnd()));
                var body = Encoding.UTF8.GetBytes(ResponseBody);
                context.Response.StatusCode = StatusCode;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static ushort FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }
}
