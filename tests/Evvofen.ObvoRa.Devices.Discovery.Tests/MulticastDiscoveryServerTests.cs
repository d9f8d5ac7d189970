using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using Evvofen.ObvoRa.Devices.Discovery.Multicast;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Discovery.Tests
{
    public class MulticastDiscoveryServerTests
    {
        [Fact]
        public void AnnouncementsOnTheGroupAreFound()
        {
            // The namespace's loopback carries the group, so nothing leaves this machine.
            using (var ns = new NetworkNamespace("multicast", "link set lo multicast on", "route add 239.0.0.0/8 dev lo"))
            {
                ns.Run(() =>
                {
                    var lo = NetworkInterface.GetAllNetworkInterfaces().Single(n => n.Name == "lo");
                    var found = new BlockingCollection<MulticastDeviceDiscoveredEventArgs>();
                    using (var server = new MulticastDiscoveryServer(lo))
                    using (var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    {
                        server.DeviceDiscovered += (s, e) => found.Add(e);
                        var group = server.IPXHeartbeatMulticastAddress;

                        var ipx = Encoding.UTF8.GetBytes("{\"Manufacturer\":\"PelneTor\",\"Model\":\"IP-SDMF\",\"Description\":\"PelneTor IPX\",\"IPAddress\":\"127.0.0.5\",\"MAC\":\"00:02:c1:8b:49:62\",\"Firmware\":\"1.6.5\"}");
                        sender.Send(ipx, ipx.Length, group);
                        Assert.True(found.TryTake(out var e1, 5000));
                        Assert.Equal(("IP-SDMF", "127.0.0.5", "00:02:c1:8b:49:62", "1.6.5"), (e1.Model, e1.IpAddress, e1.MacAddress, e1.FirmwareVersion));

                        // ALX packet: 0x16, type byte 2, IP 3..6, MAC 7..12, Dante MAC 13..18,
                        // firmware 19..20, NUL-padded name from byte 31.
                        var alx = new byte[40];
                        alx[0] = 0x16;
                        alx[2] = 16;
                        new byte[] { 127, 0, 0, 6 }.CopyTo(alx, 3);
                        new byte[] { 0x00, 0x0a, 0xb1, 0x02, 0x03, 0xff }.CopyTo(alx, 7);
                        new byte[] { 0x00, 0x1d, 0xc1, 0x04, 0x05, 0x06 }.CopyTo(alx, 13);
                        alx[19] = 2; alx[20] = 5;
                        Encoding.UTF8.GetBytes("Hall").CopyTo(alx, 31);
                        sender.Send(alx, alx.Length, group);
                        Assert.True(found.TryTake(out var e2, 5000));
                        Assert.Equal(("ALX", "127.0.0.6", "000AB10203FF", "001DC1040506", "2.5", "Hall", (ALXType?)ALXType.ALX16),
                            (e2.Model, e2.IpAddress, e2.MacAddress, e2.DanteMacAddress, e2.FirmwareVersion, e2.DeviceName, e2.Alxtype));
                    }
                });
            }
        }
    }
}
