using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Evvofen.Atmosphere.Devices.Tests
{
    public class AtmosphereDeviceTests
    {
        [Fact]
        public async Task MixerNameIsReadAndSetOverJsonRpc()
        {
            using (var mixer = new AtmosphereStandIn("Lobby"))
            {
                var device = new Azm4 { IP = IPAddress.Loopback };

                Assert.Equal("Lobby", await device.GetNameAsync());
                // The connection was let in only after answering the device's challenge.
                Assert.NotEmpty(Assert.Single(mixer.AuthReplies));

                await device.SetNameAsync("Bar");
                Assert.Equal("Bar", await device.GetNameAsync());
                Assert.Equal("Bar", mixer.ProjectName);
                device.Dispose();
            }
        }

        [Fact]
        public async Task MixerIsReachedAgainAfterItDropsTheConnection()
        {
            using (var mixer = new AtmosphereStandIn("Lobby"))
            {
                var device = new Azm4 { IP = IPAddress.Loopback };
                Assert.Equal("Lobby", await device.GetNameAsync());

                mixer.DropConnections();
                await Task.Delay(500);

                Assert.True(await device.InitializeAsync());
                Assert.Equal("Lobby", await device.GetNameAsync());
                Assert.Equal(2, mixer.AuthReplies.Count);
                device.Dispose();
            }
        }
    }
}
