using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.Tests;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Dante.Tests
{
    public class GenericDanteDeviceTests
    {
        [Fact]
        public async Task ModuleIsRenamedAndGivenNetworkSettingsThroughTheService()
        {
            using (var service = new DanteServiceStandIn(17501))
            {
                service.Devices["AMP-1"] = DanteServiceStandIn.Device("AMP-1", "NA1542D", "127.0.0.21", "00:1d:c1:00:00:21");
                var module = new GenericDanteDevice(service.Path, "AMP-1");

                await module.SetDanteNameAsync("Hall-Amp");
                Assert.Equal("Hall-Amp", Assert.Single(service.Devices.Keys));

                // Only the address is given: mask and gateway come from the device's own model.
                await module.SetIPAsync(IPAddress.Parse("127.0.0.22"));
                var sent = service.Devices["Hall-Amp"].NetworkInterfaces[0].NetworkSettings;
                Assert.Equal(("127.0.0.22", "255.0.0.0", "127.0.0.1", true), (sent.IpAddress, sent.Netmask, sent.Gateway, sent.IsStatic));
                Assert.Equal(IPAddress.Parse("127.0.0.22"), module.IP);
                Assert.Contains(service.Requests, r => r.ToLowerInvariant().StartsWith("post /dante/devices/hall-amp/network?reboot=true"));
            }
        }
    
        [Fact]
        public async Task SwitchingToDhcpRepostsTheCurrentAddressAsNotStatic()
        {
            using (var service = new DanteServiceStandIn(17502))
            {
                service.Devices["AMP-2"] = DanteServiceStandIn.Device("AMP-2", "NA1581D", "127.0.0.31", "00:1d:c1:00:00:31");
                var module = new GenericDanteDevice(service.Path, "AMP-2") { IP = IPAddress.Parse("127.0.0.31") };
                Assert.False(await module.GetDhcpEnabledAsync());

                await module.SetDhcpEnabledAsync(true);
                var sent = service.Devices["AMP-2"].NetworkInterfaces[0].NetworkSettings;
                Assert.Equal(("127.0.0.31", "255.0.0.0", false), (sent.IpAddress, sent.Netmask, sent.IsStatic));
                Assert.True(await module.GetDhcpEnabledAsync());
            }
        }
    }
}
