using System.Collections.Concurrent;
using Evvofen.Communication.mDNS.Discovery.Discovery;
using Evvofen.Communication.mDNS.Discovery.Tests;
using Evvofen.En54.Communication.Dante.Discovery.Discovery;
using Xunit;

namespace Evvofen.En54.Communication.Dante.Discovery.Tests
{
    public class DanteDiscoveryServerTests
    {
        [Fact]
        public void ReplyForDanteServiceRaisesDeviceFoundWithTheAddressOfItsARecord()
        {
            var server = new DanteDiscoveryServer();
            var found = new BlockingCollection<DanteDeviceFoundEventArgs>();
            server.DeviceFound += (s, e) => found.Add(e);

            MdnsPacket.Deliver(server, "canceller", new MdnsPacket(true, 1, 1)
                .Ptr("_netaudio-arc._udp.local", "Amp-1._netaudio-arc._udp.local")
                .A("Amp-1.local", "10.0.0.9"));

            Assert.True(found.TryTake(out var device, 5000));
            Assert.Equal("Amp-1", device.DanteName);
            Assert.Equal("10.0.0.9", device.IPAddress);
        }
    }
}
