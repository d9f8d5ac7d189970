using System;
using Evvofen.ObvoRa.Controls.EQ;
using Xunit;

namespace Evvofen.ObvoRa.Controls.EQ.Tests
{
    // The biquad coefficients the EQ curve is drawn from (no WPF type involved).
    public class FilterSectionConstantsTests
    {
        // |H| in dB at the section's frequency, evaluated the way Renderer does it:
        // (A0 + A1 e^-jw + A2 e^-2jw) / (1 - B1 e^-jw - B2 e^-2jw).
        private static double GainDb(FilterSectionConstants s)
        {
            var a = s.A0 + s.A1 * s.CosOmega + s.A2 * s.Cos2Omega;
            var b = -s.A1 * s.SinOmega - s.A2 * s.Sin2Omega;
            var c = 1 - s.B1 * s.CosOmega - s.B2 * s.Cos2Omega;
            var d = s.B1 * s.SinOmega + s.B2 * s.Sin2Omega;
            return 10 * Math.Log10((a * a + b * b) / (c * c + d * d));
        }

        private static FilterSectionConstants Section(FilterSectionConstants.FilterClass cls, double q, double dbGain, double atHz)
        {
            var s = new FilterSectionConstants(2, q, 1) { Class = cls, CenterFreq = 1000, DBGain = dbGain, FrequencyHz = atHz };
            s.ReCalculate();
            return s;
        }

        [Theory]
        [InlineData(6.0)]   // boost: Q as given
        [InlineData(-9.0)]  // cut: Q scaled by the linear gain
        public void PeakGivesItsGainAtTheCentreAndNoneFarAway(double dbGain)
        {
            Assert.Equal(dbGain, GainDb(Section(FilterSectionConstants.FilterClass.Peak, 1.4, dbGain, 1000)), 6);
            Assert.Equal(0, GainDb(Section(FilterSectionConstants.FilterClass.Peak, 1.4, dbGain, 20)), 1);
        }

        [Fact]
        public void NotchCutNarrowsItsQLikeAPeakCut()
        {
            Assert.Equal(GainDb(Section(FilterSectionConstants.FilterClass.Peak, 1.4, -9, 1500)),
                         GainDb(Section(FilterSectionConstants.FilterClass.Notch, 1.4, -9, 1500)), 6);
        }

        [Fact]
        public void ButterworthPassesAreThreeDbDownAtTheCutOff()
        {
            const double q = 0.70710678;
            Assert.Equal(-3.01, GainDb(Section(FilterSectionConstants.FilterClass.LoPass, q, 0, 1000)), 2);
            Assert.Equal(-3.01, GainDb(Section(FilterSectionConstants.FilterClass.HiPass, q, 0, 1000)), 2);
            Assert.Equal(0, GainDb(Section(FilterSectionConstants.FilterClass.LoPass, q, 0, 20)), 2);
            Assert.True(GainDb(Section(FilterSectionConstants.FilterClass.HiPass, q, 0, 20)) < -60);
        }

        // The whole cascade of one order, as Renderer sets it up (class before centre frequency).
        private static double CascadeGainDb(Filter filter, int order, double atHz)
        {
            var gain = 0.0;
            foreach (var section in filter.Sections.FindAll(x => x.Order == order))
            {
                var s = section.Constants;
                s.Class = FilterSectionConstants.FilterClass.LoPass;
                s.CenterFreq = 1000;
                s.FrequencyHz = atHz;
                s.ReCalculate();
                gain += GainDb(s);
            }
            return gain;
        }

        [Theory]
        [InlineData(5)]
        [InlineData(7)]
        public void BesselLoPassIsThreeDbDownAtTheCutOffAndRollsOffGently(int order)
        {
            // An analog Bessel low-pass is about 14 dB down at twice its cut-off; a Butterworth
            // of the same order is 30 dB (5th) or 42 dB (7th) down.
            Assert.Equal(-3.01, CascadeGainDb(Filters.FcBessel, order, 1000), 1);
            Assert.Equal(-14.0, CascadeGainDb(Filters.FcBessel, order, 2000), 0);
        }
    }
}
