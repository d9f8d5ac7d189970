using System.Linq;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Dante.Obsania;
using Xunit;

namespace Evvofen.Discover.Tests
{
    /// <summary>
    /// The Adjust Soundmasking editor's bands (the popup itself is WPF and does not run here).
    /// </summary>
    public class SoundmaskTests
    {
        [Fact]
        public void The_pass_bands_of_an_Obsania_masking_amp_keep_the_types_and_class_the_amp_takes()
        {
            var amp = new AL003M("dante-service", "AL003M-1", "vendor");
            var vm = new SoundMaskViewModel(amp, amp.Channels);

            var high = Assert.Single(vm.HighPassBands);
            var low = Assert.Single(vm.LowPassBands);
            Assert.Equal(18, vm.ParametricBands.Count);
            Assert.Equal((1, FilterTypes.HighPass, EQFilterClasses.Butterworth, 6), (high.Index, high.Type, high.FilterClass, high.Slope));
            Assert.Equal((20, FilterTypes.LowPass), (low.Index, low.Type));

            // The amp's pass filters refuse any type but high and low pass.
            var bands = amp.Channels.Single().SoundmaskBands.OfType<IEQPassFilter>().ToList();
            high.ApplyTo(bands[0]);
            low.ApplyTo(bands[1]);

            Assert.Equal((FilterTypes.HighPass, 6), (bands[0].FilterType, bands[0].Slope));
            Assert.Equal(FilterTypes.LowPass, bands[1].FilterType);
        }

        [Fact]
        public void A_pass_band_keeps_the_slope_the_amp_holds()
        {
            var amp = new AL003M("dante-service", "AL003M-1", "vendor");
            var band = amp.Channels.Single().SoundmaskBands.OfType<IEQPassFilter>().First();
            band.Slope = 12;
            var vm = new SoundMaskViewModel(amp, amp.Channels);

            var high = Assert.Single(vm.HighPassBands);
            Assert.Equal(12, high.Slope);
            high.ApplyTo(band);
            Assert.Equal(12, band.Slope);
        }
    }
}
