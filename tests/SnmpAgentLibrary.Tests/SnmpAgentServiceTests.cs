using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SnmpAgent.Library.Contracts;
using Xunit;

namespace SnmpAgentLibrary.Tests
{
    public class SnmpAgentServiceTests
    {
        private static SingleManagedObject Cell(ManagedDataTypes type, string value) =>
            new SingleManagedObject { Id = "0.0", Type = type, Value = value };

        [Fact]
        public void HostedObjectsAnswerSnmpGetAndGetNext()
        {
            using (var host = new AgentHost(AgentHost.FreePort(System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp)))
            {
                Assert.Equal(SnmpAgentStatus.Success, host.Agent.HostManagedObject(new SingleManagedObject
                {
                    Id = "1.3.6.1.4.1.45000.1.0", Type = ManagedDataTypes.OctetString, Value = "Evvofen agent"
                }));
                Assert.Equal(SnmpAgentStatus.Success, host.Agent.HostManagedObject(new UnboundTableManagedObject
                {
                    Id = "1.3.6.1.4.1.45000.2",
                    Value = new[,] { { Cell(ManagedDataTypes.Integer32, "7"), Cell(ManagedDataTypes.IpAddress, "10.1.2.3") }, { Cell(ManagedDataTypes.Integer32, "8"), Cell(ManagedDataTypes.IpAddress, "10.1.2.4") } }
                }));

                var get = AgentHost.Run("snmpget", string.Format("-v2c -c public -On -t 2 -r 0 127.0.0.1:{0} 1.3.6.1.4.1.45000.1.0 1.3.6.1.4.1.45000.2.1.2.1", host.SnmpPort));
                Assert.Contains(".1.3.6.1.4.1.45000.1.0 = STRING: \"Evvofen agent\"", get);
                Assert.Contains(".1.3.6.1.4.1.45000.2.1.2.1 = IpAddress: 10.1.2.3", get);

                var walk = AgentHost.Run("snmpwalk", string.Format("-v1 -c public -On -t 2 -r 0 127.0.0.1:{0} 1.3.6.1.4.1.45000", host.SnmpPort));
                Assert.Equal(new[]
                {
                    ".1.3.6.1.4.1.45000.1.0 = STRING: \"Evvofen agent\"",
                    ".1.3.6.1.4.1.45000.2.1.1.1 = INTEGER: 7",
                    ".1.3.6.1.4.1.45000.2.1.1.2 = INTEGER: 8",
                    ".1.3.6.1.4.1.45000.2.1.2.1 = IpAddress: 10.1.2.3",
                    ".1.3.6.1.4.1.45000.2.1.2.2 = IpAddress: 10.1.2.4"
                }, walk.Split('\n').Where(l => l.StartsWith(".1.3.6")).ToArray());
            }
        }

        [Fact]
        public void SendTrapReachesTheConfiguredReceiver()
        {
            using (var receiver = new TrapReceiver())
            using (var host = new AgentHost(receiver.Port))
            {
                host.Agent.SendTrap("1.3.6.1.4.1.45000", 6, 3, new[]
                {
                    new VariableBind { ObjectId = "1.3.6.1.4.1.45000.9.0", Type = ManagedDataTypes.OctetString, Value = "fault" }
                });

                var log = receiver.WaitFor("STRING: \"fault\"");
                Assert.Contains("TRAP, SNMP v1, community traps", log);
                Assert.Contains(".1.3.6.1.4.1.45000 Enterprise Specific Trap (3)", log);
                Assert.Contains(".1.3.6.1.4.1.45000.9.0 = STRING: \"fault\"", log);
            }
        }

        [Fact]
        public void UpdateTrapDestinationRedirectsTrapsAndRewritesTheConfig()
        {
            using (var receiver = new TrapReceiver())
            using (var host = new AgentHost(AgentHost.FreePort(System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp)))
            {
                host.Agent.UpdateTrapDestination(new[] { new TrapEndpoint("127.0.0.1", receiver.Port, "moved") });
                var config = string.Empty;
                for (var i = 0; i < 100 && !config.Contains("port=\"" + receiver.Port + "\""); i++)
                {
                    Thread.Sleep(100);
                    config = File.ReadAllText(host.ConfigFile);
                }

                Assert.Contains("<add ip=\"127.0.0.1\" port=\"" + receiver.Port + "\" community=\"moved\" />", config);
                host.Agent.SendTrap("1.3.6.1.4.1.45000", 6, 4, null);
                Assert.Contains(".1.3.6.1.4.1.45000 Enterprise Specific Trap (4)", receiver.WaitFor("Trap (4)"));
                Assert.Contains("community moved", receiver.WaitFor("Trap (4)"));
            }
        }

        [Fact]
        public void MissingObjectsAndTheEndOfTheMibAreAnsweredPerVersion()
        {
            using (var host = new AgentHost(AgentHost.FreePort(System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp)))
            {
                host.Agent.HostManagedObject(new SingleManagedObject { Id = "1.3.6.1.4.1.45000.1.0", Type = ManagedDataTypes.OctetString, Value = "a" });
                host.Agent.HostManagedObject(new SingleManagedObject { Id = "1.3.6.1.4.1.45000.2.0", Type = ManagedDataTypes.Gauge32, Value = "3000000000" });
                var agent = "-On -t 2 -r 0 127.0.0.1:" + host.SnmpPort;

                Assert.Contains("(noSuchName)", AgentHost.Run("snmpget", "-v1 -c public " + agent + " 1.3.6.1.4.1.45000.1.0 1.3.6.1.4.1.45000.3.0"));
                Assert.Contains(".1.3.6.1.4.1.45000.3.0 = No Such Object", AgentHost.Run("snmpget", "-v2c -c public " + agent + " 1.3.6.1.4.1.45000.3.0"));

                // One non-repeater, then repetitions until every repeater is past the end.
                var bulk = AgentHost.Run("snmpbulkget", "-v2c -c public -Cn1 -Cr5 " + agent + " 1.3.6.1.4.1.45000 1.3.6.1.4.1.45000.1.0");
                Assert.Equal(new[]
                {
                    ".1.3.6.1.4.1.45000.1.0 = STRING: \"a\"",
                    ".1.3.6.1.4.1.45000.2.0 = Gauge32: 3000000000",
                    ".1.3.6.1.4.1.45000.2.0 = No more variables left in this MIB View (It is past the end of the MIB tree)"
                }, bulk.Split('\n').Where(l => l.StartsWith(".1.3.6")).ToArray());
            }
        }

        [Fact]
        public void RequestsWithAnotherCommunityOrV3AreNotAnswered()
        {
            using (var host = new AgentHost(AgentHost.FreePort(System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp)))
            {
                host.Agent.HostManagedObject(new SingleManagedObject { Id = "1.3.6.1.4.1.45000.1.0", Type = ManagedDataTypes.OctetString, Value = "a" });
                var agent = "-On -t 1 -r 0 127.0.0.1:" + host.SnmpPort + " 1.3.6.1.4.1.45000.1.0";

                Assert.Contains("Timeout", AgentHost.Run("snmpget", "-v2c -c private " + agent));
                Assert.Contains("Timeout", AgentHost.Run("snmpget", "-v3 -u neither -l noAuthNoPriv " + agent));
                Assert.Contains("STRING: \"a\"", AgentHost.Run("snmpget", "-v1 -c public " + agent));
            }
        }
    }
}
