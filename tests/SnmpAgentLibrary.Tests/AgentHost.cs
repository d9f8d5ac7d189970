// Runs the example host (SnmpAgentLibrary/example) as its own process, with a config whose
// ports are free ports on 127.0.0.1, and runs Debian's net-snmp tools (package "snmp", "snmptrapd").
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using SnmpAgent.Library.Contracts;

namespace SnmpAgentLibrary.Tests
{
    internal sealed class AgentHost : IDisposable
    {
        private readonly Process _process;
        private readonly string _directory;
        private readonly ChannelFactory<ISnmpAgentContract> _factory;

        public AgentHost(int trapPort)
        {
            SnmpPort = FreePort(SocketType.Dgram, ProtocolType.Udp);
            var servicePort = FreePort(SocketType.Stream, ProtocolType.Tcp);
            ServiceAddress = string.Format("http://127.0.0.1:{0}/SnmpAgentService", servicePort);

            _directory = Path.Combine(Path.GetTempPath(), "snmpagent-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            foreach (var file in new[] { "SnmpAgentHost.exe", "SnmpAgentLibrary.dll", "SnmpAgent.Library.Contracts.dll", "SharpSnmpLib.dll" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(_directory, file));
            }

            File.WriteAllText(Path.Combine(_directory, "SnmpAgentHost.exe.config"), string.Format(
@"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""defaultSettings"" type=""SnmpAgentLibrary.DefaultSettingsSection, SnmpAgentLibrary"" />
  </configSections>
  <appSettings>
    <add key=""ServiceAddress"" value=""{0}"" />
  </appSettings>
  <defaultSettings>
    <engine>
      <add key=""GetCommunity"" value=""public"" />
      <add key=""ListeningPort"" value=""{1}"" />
      <add key=""LocalIpAddress"" value=""127.0.0.1"" />
    </engine>
    <trapDestinations>
      <add ip=""127.0.0.1"" port=""{2}"" community=""traps"" />
    </trapDestinations>
  </defaultSettings>
</configuration>", ServiceAddress, SnmpPort, trapPort));

            _process = Process.Start(new ProcessStartInfo("mono", "SnmpAgentHost.exe")
            {
                WorkingDirectory = _directory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var started = _process.StandardOutput.ReadLine();
            if (started == null || !started.StartsWith("SnmpAgentService hosted on"))
            {
                throw new InvalidOperationException("The host did not start: " + started + _process.StandardError.ReadToEnd());
            }

            _factory = new ChannelFactory<ISnmpAgentContract>(new BasicHttpBinding(), new EndpointAddress(ServiceAddress + "/agent"));
            Agent = _factory.CreateChannel();
        }

        public int SnmpPort { get; }

        public string ConfigFile => Path.Combine(_directory, "SnmpAgentHost.exe.config");

        public string ServiceAddress { get; }

        /// <summary>
        /// The WCF client of the hosted service.
        /// </summary>
        public ISnmpAgentContract Agent { get; }

        public static int FreePort(SocketType socketType, ProtocolType protocol)
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, socketType, protocol))
            {
                socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// Runs a net-snmp command line tool and returns its standard output.
        /// </summary>
        public static string Run(string tool, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            }))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + process.StandardError.ReadToEnd();
            }
        }

        public void Dispose()
        {
            _factory.Abort();
            _process.StandardInput.WriteLine();
            if (!_process.WaitForExit(10000))
            {
                _process.Kill();
            }

            _process.Dispose();
            Directory.Delete(_directory, true);
        }
    }
}
