// An SNMP agent on 127.0.0.1 for the manager calls: Debian's snmpd (package "snmpd", pulled in by
// "snmptrapd"), with community "public" read-only and "private" read-write.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SharpSnmpLib.Tests
{
    internal sealed class Agent : IDisposable
    {
        private readonly Process _process;
        private readonly string _directory;

        public Agent()
        {
            Port = FreeUdpPort();
            _directory = Path.Combine(Path.GetTempPath(), "snmpd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            var config = Path.Combine(_directory, "snmpd.conf");
            File.WriteAllText(config, "rocommunity public 127.0.0.1\nrwcommunity private 127.0.0.1\n");
            var log = Path.Combine(_directory, "snmpd.log");
            var start = new ProcessStartInfo("snmpd", string.Format("-f -m \"\" -C -c {0} -Lf {1} udp:127.0.0.1:{2}", config, log, Port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["SNMP_PERSISTENT_DIR"] = _directory;
            _process = Process.Start(start);
            for (var i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("NET-SNMP version")); i++)
            {
                Thread.Sleep(100);
            }

            Endpoint = new IPEndPoint(IPAddress.Loopback, Port);
        }

        public int Port { get; }

        public IPEndPoint Endpoint { get; }

        public static int FreeUdpPort()
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
            Directory.Delete(_directory, true);
        }
    }
}
