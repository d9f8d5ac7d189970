using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Evvofen.ObvoRa.LiveFeed.Tests
{
    /// <summary>
    /// Starts the stand-in live-feed server (stubs/LiveFeedServer) on 127.0.0.1 and a free port.
    /// </summary>
    public sealed class LiveFeedServerFixture : IDisposable
    {
        private readonly Process _server;

        public LiveFeedServerFixture()
        {
            var port = FreePort();
            Host = $"127.0.0.1:{port}";
            _server = Process.Start(new ProcessStartInfo("dotnet", $"\"{ServerDll()}\" --urls http://{Host}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            _server.OutputDataReceived += (s, e) => { };
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();

            using (var http = new HttpClient())
            {
                var until = DateTime.UtcNow.AddSeconds(60);
                while (true)
                {
                    try
                    {
                        if (http.GetAsync($"http://{Host}/livefeed/ready").Result.IsSuccessStatusCode)
                            break;
                    }
                    catch (AggregateException) when (DateTime.UtcNow < until && !_server.HasExited)
                    {
                    }
                    Thread.Sleep(200);
                }
            }
        }

        public string Host { get; }

        public void Dispose()
        {
            if (!_server.HasExited)
                _server.Kill();
            _server.Dispose();
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string ServerDll()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "LiveFeedServer")))
                dir = dir.Parent;
            if (dir == null)
                throw new FileNotFoundException("stubs/LiveFeedServer not found above the test folder");
            return new DirectoryInfo(Path.Combine(dir.FullName, "stubs", "LiveFeedServer", "bin"))
                .GetFiles("LiveFeedServer.dll", SearchOption.AllDirectories)
                .Where(f => f.Directory.Name.StartsWith("net"))
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .First().FullName;
        }
    }
}
