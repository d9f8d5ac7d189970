using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // The audio feeds a device offers.
    public class DeviceAudioFeedsTests
    {
        [Fact]
        public void AnAmplifierUnitListsItsLocalInputs()
        {
            var amp = new Device(new VACS(), DeviceTypes.Network4AmplifierUnit);
            Assert.Equal(new[] { -4, -3, -2, -1 }, amp.AudioFeeds.Select(f => f.DeviceIndex).Where(i => i < 0).OrderBy(i => i));
        }
    }
}
