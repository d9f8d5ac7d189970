// A trap receiver on 127.0.0.1: Debian's snmptrapd (package "snmptrapd") logging to a file.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SnmpAgentLibrary.Tests
{
    internal sealed class TrapReceiver : IDisposable
    {
        private readonly Process _process;
        private readonly string _directory;
        private readonly string _log;

        public TrapReceiver()
        {
            Port = AgentHost.FreePort(System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            _directory = Path.Combine(Path.GetTempPath(), "snmptrapd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            var config = Path.Combine(_directory, "snmptrapd.conf");
            File.WriteAllText(config, "disableAuthorization yes\n");
            _log = Path.Combine(_directory, "traps.log");
            _process = Process.Start(new ProcessStartInfo("snmptrapd",
                string.Format("-f -n -On -m \"\" -C -c {0} -Lf {1} udp:127.0.0.1:{2}", config, _log, Port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            WaitFor("NET-SNMP version");
        }

        public int Port { get; }

        /// <summary>
        /// Waits until the log holds <paramref name="text"/> and returns the log.
        /// </summary>
        public string WaitFor(string text)
        {
            var log = string.Empty;
            for (var i = 0; i < 100 && !log.Contains(text); i++)
            {
                Thread.Sleep(100);
                log = File.Exists(_log) ? File.ReadAllText(_log) : string.Empty;
            }

            return log;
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
