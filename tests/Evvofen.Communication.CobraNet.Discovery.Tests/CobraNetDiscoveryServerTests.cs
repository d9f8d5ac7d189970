using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Evvofen.ObvoRa.Devices.Discovery.Tests;
using PacketDotNet;
using SharpPcap;
using SharpPcap.LibPcap;
using Xunit;

namespace Evvofen.Communication.CobraNet.Discovery.Tests
{
    public class CobraNetDiscoveryServerTests
    {
        [Fact]
        public void BeaconOnTheAdapterIsReportedOncePerSender()
        {
            // A veth pair inside a namespace the test makes: the server captures on cn0, the test
            // sends CobraNet beacons from cn1.
            using (var ns = new NetworkNamespace("cobranet", "link add cn0 type veth peer name cn1",
                       "addr add 192.0.2.1/24 dev cn0", "link set cn0 up", "link set cn1 up"))
            {
                ns.Run(() =>
                {
                    var found = new BlockingCollection<CobraNetDeviceDiscoveredEventArgs>();
                    using (var cancel = new CancellationTokenSource())
                    {
                        var server = new CobraNetDiscoveryServer(new[] { IPAddress.Parse("192.0.2.255") }, cancel);
                        server.CobraNetDeviceDiscovered += (s, e) => found.Add(e);
                        var sender = LibPcapLiveDeviceList.New().Single(d => d.Name == "cn1");
                        sender.Open();
                        Thread.Sleep(500);

                        var device = PhysicalAddress.Parse("00-60-2B-01-02-03");
                        sender.SendPacket(Beacon(device, 1, new byte[] { 192, 0, 2, 50 }));
                        Assert.True(found.TryTake(out var e1, 5000));
                        Assert.Equal((IPAddress.Parse("192.0.2.50"), device), (e1.IpAddress, e1.MacAddress));

                        // A second beacon from the same sender is not reported again until Clear.
                        sender.SendPacket(Beacon(device, 1, new byte[] { 192, 0, 2, 50 }));
                        Assert.False(found.TryTake(out _, 1000));
                        server.Clear();
                        sender.SendPacket(Beacon(device, 1, new byte[] { 192, 0, 2, 51 }));
                        Assert.True(found.TryTake(out var e2, 5000));
                        Assert.Equal(IPAddress.Parse("192.0.2.51"), e2.IpAddress);

                        // A payload whose first byte is not 1 reports nothing, and the sender's next
                        // valid beacon is still reported.
                        var other = PhysicalAddress.Parse("00-60-2B-01-02-04");
                        sender.SendPacket(Beacon(other, 2, new byte[] { 192, 0, 2, 52 }));
                        Assert.False(found.TryTake(out _, 1000));
                        sender.SendPacket(Beacon(other, 1, new byte[] { 192, 0, 2, 52 }));
                        Assert.True(found.TryTake(out var e3, 5000));
                        Assert.Equal(IPAddress.Parse("192.0.2.52"), e3.IpAddress);

                        sender.Close();
                        cancel.Cancel();
                    }
                });
            }
        }

        private static byte[] Beacon(PhysicalAddress source, byte kind, byte[] ip)
        {
            var payload = new byte[20];
            payload[0] = kind;
            ip.CopyTo(payload, 10);
            var frame = new EthernetPacket(source, PhysicalAddress.Parse("01-60-2B-FF-FF-01"), (EthernetType)0x8819)
            {
                PayloadData = payload
            };
            return frame.Bytes;
        }
    }
}
