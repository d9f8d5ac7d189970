// Stand-in for the local Dante service (REST on http://<host>:17436/dante): it serves the device
// list and one device's model, and takes rename and network posts, on 127.0.0.1 only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Evvofen.Dante.Api.Contracts.Dante;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Devices.Tests
{
    internal sealed class DanteServiceStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public DanteServiceStandIn(int port)
        {
            Path = $"http://127.0.0.1:{port}/dante";
            _listener.Prefixes.Add(Path + "/");
            _listener.Start();
            Task.Run(ServeAsync);
        }

        public string Path { get; }

        public ConcurrentDictionary<string, DanteDevice> Devices { get; } = new ConcurrentDictionary<string, DanteDevice>();

        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public static DanteDevice Device(string name, string model, string ip, string mac) => new DanteDevice
        {
            Name = name,
            DefaultName = name,
            ModelName = model,
            NetworkInterfaces = new List<DanteNetworkInterface>
            {
                new DanteNetworkInterface
                {
                    MacAddress = mac,
                    NetworkSettings = new DanteNetworkSettings { IpAddress = ip, Netmask = "255.0.0.0", Gateway = "127.0.0.1", IsStatic = true }
                }
            }
        };

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    Write(context, e.Message);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var parts = request.Url.AbsolutePath.Trim('/').Split('/').Skip(1).Select(Uri.UnescapeDataString).ToArray();
            string body = new StreamReader(request.InputStream).ReadToEnd();
            Requests.Enqueue(request.HttpMethod + " " + request.Url.PathAndQuery + " " + body);
            if (parts.Length == 1 && parts[0] == "devices")
            {
                Write(context, JsonConvert.SerializeObject(Devices.Values.ToList()));
                return;
            }
            if (parts.Length < 2 || parts[0] != "devices" || !Devices.TryGetValue(parts[1], out var device))
            {
                context.Response.StatusCode = 404;
                Write(context, "");
                return;
            }
            switch (parts.Length == 2 ? "" : parts[2])
            {
                case "":
                    Write(context, JsonConvert.SerializeObject(device));
                    return;
                case "rename":
                    var newName = JsonConvert.DeserializeObject<string>(body);
                    Devices.TryRemove(parts[1], out _);
                    device.Name = newName;
                    Devices[newName] = device;
                    break;
                case "network":
                    var settings = JsonConvert.DeserializeObject<DanteNetworkSettings[]>(body);
                    device.NetworkInterfaces[settings[0].Index].NetworkSettings = settings[0];
                    break;
                default:
                    context.Response.StatusCode = 404;
                    break;
            }
            Write(context, "");
        }

        private static void Write(HttpListenerContext context, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
