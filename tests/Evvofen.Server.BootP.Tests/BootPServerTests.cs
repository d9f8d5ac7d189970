using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Evvofen.Server.BootP.Tests
{
    public class BootPServerTests : IClassFixture<NetworkNamespace>
    {
        private readonly NetworkNamespace _ns;

        public BootPServerTests(NetworkNamespace ns)
        {
            _ns = ns;
        }

        /// <summary>
        /// A 300-byte BOOTREQUEST as a device sends it: no address of its own yet.
        /// </summary>
        private static byte[] Request(string mac, uint xid)
        {
            var data = new byte[300];
            data[0] = 1;
            data[1] = 1;
            data[2] = 6;
            BitConverter.GetBytes(xid).CopyTo(data, 4);
            PhysicalAddress.Parse(mac).GetAddressBytes().CopyTo(data, 28);
            new byte[] { 99, 130, 83, 99 }.CopyTo(data, 236);
            return data;
        }

        [Fact]
        public void RequestGetsReplyWithMappedOrPoolAddress()
        {
            var server = _ns.StartServer("10.99.0.10 10.99.0.20 10.99.0.1 255.255.255.0 020000000001 0200000000AA=10.99.0.15");
            try
            {
                _ns.Run(() =>
                {
                    using (var client = new UdpClient(new IPEndPoint(IPAddress.Any, 68)) { Client = { ReceiveTimeout = 5000 } })
                    {
                        var server67 = new IPEndPoint(IPAddress.Parse("10.99.0.1"), 67);
                        foreach (var (mac, expected) in new[] { ("0200000000BB", "10.99.0.10"), ("0200000000AA", "10.99.0.15"), ("0200000000CC", "10.99.0.11") })
                        {
                            var request = Request(mac, 7);
                            client.Send(request, request.Length, server67);
                            IPEndPoint from = null;
                            var reply = client.Receive(ref from);

                            Assert.Equal(2, reply[0]);
                            Assert.Equal(IPAddress.Parse(expected), new IPAddress(reply.Skip(16).Take(4).ToArray()));
                            Assert.Equal(IPAddress.Parse("10.99.0.1"), new IPAddress(reply.Skip(20).Take(4).ToArray()));
                            Assert.Equal(PhysicalAddress.Parse(mac), new PhysicalAddress(reply.Skip(28).Take(6).ToArray()));
                            Assert.Equal(new byte[] { 1, 4, 255, 255, 255, 0, 255 }, reply.Skip(240).Take(7).ToArray());
                        }
                    }
                });
            }
            finally
            {
                server.StandardInput.Close();
                server.WaitForExit(5000);
            }
        }

        [Fact]
        public void DiscoverReportsTheServerThatAnswersItsTransaction()
        {
            _ns.Run(() =>
            {
                using (var listen = new UdpClient(new IPEndPoint(IPAddress.Any, 67)))
                using (var other = new UdpClient(new IPEndPoint(IPAddress.Parse("10.99.0.2"), 0)))
                using (var server = new UdpClient(new IPEndPoint(IPAddress.Parse("10.99.0.1"), 0)))
                {
                    // Stand-in servers: one answers another transaction, then one answers ours.
                    var standIn = Task.Run(() =>
                    {
                        IPEndPoint from = null;
                        var request = listen.Receive(ref from);
                        var reply = (byte[])request.Clone();
                        reply[0] = 2;
                        var client = new IPEndPoint(from.Address, 68);
                        reply[7] ^= 0xFF;
                        other.Send(reply, reply.Length, client);
                        reply[7] ^= 0xFF;
                        server.Send(reply, reply.Length, client);
                    });

                    var found = BootPServer.Discover(IPAddress.Parse("10.99.0.2"), PhysicalAddress.Parse("020000000002"), 5000);
                    standIn.Wait(5000);

                    Assert.Equal(IPAddress.Parse("10.99.0.1"), found);
                }
            });
        }

        [Fact]
        public void DiscoverReportsNothingWhenNoServerAnswers()
        {
            _ns.Run(() => Assert.Null(BootPServer.Discover(IPAddress.Parse("10.99.0.2"), PhysicalAddress.Parse("020000000002"), 300)));
        }
    }
}
