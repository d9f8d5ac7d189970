using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Helpers;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// Values kept on the device in their raw (coefficient) form read back as the values written.
    /// </summary>
    public class DspConversionTests
    {
        [Fact]
        public void EQ_bandwidth_and_tone_gain_read_back_as_written()
        {
            foreach (double gain in new[] { -6.0, 6.0 })
            {
                Assert.Equal(2.0, DspHelper.CrunchBandwidth(1000, DspHelper.CrunchA(1000, 2.0, gain), gain), 2);
            }

            double toneGain = (SineWaveGain)26.0;
            Assert.Equal(26.0, toneGain, 2);
        }
    }
}
