using System.Collections.Concurrent;
using System.Net;
using Evvofen.Communication.mDNS.Discovery.Discovery;
using Xunit;

namespace Evvofen.Communication.mDNS.Discovery.Tests
{
    public class MdnsDiscoveryServerTests
    {
        [Fact]
        public void ReplyForHttpServiceRaisesPelneTorDeviceFoundWithItsTxtValues()
        {
            var server = new MdnsDiscoveryServer();
            server.AddPelneTorQuestions();
            var found = new BlockingCollection<PelneTorDeviceFoundEventArgs>();
            server.PelneTorDeviceFound += (s, e) => found.Add(e);

            const string instance = "pelnetor-device-7._http._tcp.local";
            MdnsPacket.Deliver(server, "_canceller", new MdnsPacket(true, 1, 2)
                .Ptr("_http._tcp.local", instance)
                .Txt(instance, "type=lookhear", "model=LH-2", "ip-addresses=10.0.0.5,10.0.0.6", "mac-addresses=02:00:00:00:00:07,",
                    "name=Hall", "location=Lobby", "firmware-version=1.2", "software-version=3.4", "serial-number=SN7", "flag")
                .A("pelnetor-device-7.local", "10.0.0.5"));

            Assert.True(found.TryTake(out var device, 5000));
            Assert.Equal(IPAddress.Loopback, device.Endpoint.Address);
            Assert.Equal("lookhear", device.Type);
            Assert.Equal("LH-2", device.Model);
            Assert.Equal(new[] { "10.0.0.5", "10.0.0.6" }, device.IpAddresses);
            Assert.Equal(new[] { "02:00:00:00:00:07" }, device.MacAddresses);
            Assert.Equal("Hall", device.Name);
            Assert.Equal("Lobby", device.Location);
            Assert.Equal("1.2", device.FirmwareVersion);
            Assert.Equal("3.4", device.SoftwareVersion);
            Assert.Equal("SN7", device.SerialNumber);
        }

        [Fact]
        public void ReplyForDanteServiceRaisesDanteDeviceFoundWithTheAddressOfItsARecord()
        {
            var server = new MdnsDiscoveryServer();
            server.AddDefaultDanteQuestions();
            var found = new BlockingCollection<DanteDeviceFoundEventArgs>();
            server.DanteDeviceFound += (s, e) => found.Add(e);

            // Our own query comes back too; only the response counts.
            MdnsPacket.Deliver(server, "_canceller",
                new MdnsPacket(false, 1, 0).Ptr("_netaudio-arc._udp.local", "Query-1._netaudio-arc._udp.local"),
                new MdnsPacket(true, 1, 1)
                    .Ptr("_netaudio-arc._udp.local", "Amp-1._netaudio-arc._udp.local")
                    .A("Amp-1.local", "10.0.0.9"));

            Assert.True(found.TryTake(out var device, 5000));
            Assert.Equal("Amp-1", device.DanteName);
            Assert.Equal("10.0.0.9", device.IPAddress);
            Assert.False(found.TryTake(out _, 300));
        }
    }
}
