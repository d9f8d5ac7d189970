/*
 * Computes the feedback (B1, B2) and feed-forward (A0, A1, A2) coefficients of a first- or
 * second-order filter section at a fixed 48000 Hz sample rate. Order, Q and Gamma come from the
 * constructor; Class, DBGain and CenterFreq are set afterwards, and ReCalculate then fills the
 * coefficients from W0. Class must be assigned before CenterFreq, because the CenterFreq setter
 * reads Class and Gamma only at the moment it runs. FrequencyHz feeds Omega and its cached sines
 * and cosines, which are kept apart from W0.
 */
using System;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    public class FilterSectionConstants
    {
        /// <summary>
        /// Picks the branch of ReCalculate that builds A0 to A2; None leaves them as they were,
        /// apart from the order-based zeroing at the end.
        /// </summary>
        public enum FilterClass
        {
            None,
            Peak,
            AllPass,
            LoPass,
            Notch,
            HiPass,
        }

        private double _centerFreq;
        private double _frequencyHz;
        private double _omega;

        public FilterSectionConstants(int order, double q, double gamma)
        {
            Order = order;
            Q = q;
            Gamma = gamma;
        }

        public FilterClass Class { get; set; }
        public double DBGain { get; set; }
        public int Order { get; set; }
        public double Q { get; set; }
        public double Gamma { get; set; }
        public double A0 { get; set; }
        public double A1 { get; set; }
        public double A2 { get; set; }
        public double Omega
        {
            get => _omega;
            set
            {
                // Each assignment refreshes all four cached trigonometric values, so they always
                // match the current angle.
                _omega = value;
                CosOmega = Math.Cos(_omega);
                Cos2Omega = Math.Cos(2 * _omega);
                SinOmega = Math.Sin(_omega);
                Sin2Omega = Math.Sin(2 * _omega);
            }
        }
        public double CosOmega { get; private set; }
        public double Cos2Omega { get; private set; }
        public double SinOmega { get; private set; }
        public double Sin2Omega { get; private set; }
        public double B1 { get; set; }
        public double B2 { get; set; }
        public double W0 { get; set; }
        public double CenterFreq
        {
            get => _centerFreq;
            set
            {
                _centerFreq = value;

                // W0 is in radians per sample: 12000 Hz gives π/2. Changing Class or Gamma later
                // does not rescale it until CenterFreq is set again.
                W0 = 2 * Math.PI * _centerFreq / 48000;

                switch (Class)
                {
                    case FilterClass.HiPass:
                        W0 *= Gamma;
                        break;

                    case FilterClass.LoPass:
                        W0 /= Gamma;
                        break;

                    default:
                        break;
                }
            }
        }
        public double FrequencyHz
        {
            get => _frequencyHz;
            set
            {
                _frequencyHz = value;
                Omega = 2 * Math.PI * FrequencyHz / 48000;
            }
        }

        /// <summary>
        /// For order 2 with W0 = π/2 and qVal = 0.5, sin is 1 and cos is 0, so B1 = 0 and B2 = (1 -
        /// 1) / (1 + 1) = 0. For order 1 at the same W0, cos(W0/2) equals sin(W0/2), so B1 = 0. Any
        /// other order leaves B1 and B2 unchanged.
        /// </summary>
        public void CalcB1B2(double qVal)
        {
            if (Order == 2)
            {
                B1 = 4 * qVal * Math.Cos(W0);
                B1 /= Math.Sin(W0) + 2 * qVal;

                B2 = Math.Sin(W0) - 2 * qVal;
                B2 /= (Math.Sin(W0) + 2 * qVal);
            }

            else if (Order == 1)
            {
                B2 = 0;
                B1 = (Math.Cos(W0 / 2) - Math.Sin(W0 / 2)) / (Math.Cos(W0 / 2) + Math.Sin(W0 / 2));
            }
        }

        public void ReCalculate()
        {
            // This sets B1 and B2 from Q for every class; Peak and Notch then call CalcB1B2 again
            // with an adjusted q.
            CalcB1B2(Q);

            double gain;
            double _q;

            switch (Class)
            {
                case FilterClass.None:
                    break;

                case FilterClass.Peak:
                    // DBGain is converted to linear amplitude: -20 dB gives 0.1, so a cut uses q =
                    // 0.1 * Q, while a boost keeps Q.
                    gain = Math.Pow(10, DBGain / 20);
                    if (DBGain >= 0)
                        _q = Q;
                    else
                        _q = Q * Math.Pow(10, DBGain / 20);
                    CalcB1B2(_q);

                    // With 0 dB, gain is 1, so A0 = 1, A1 = -B1 and A2 = -B2 for order 2.
                    A0 = 0.5 * (gain + 1 + (gain - 1) * B2);
                    A1 = -B1;
                    if (Order >= 2)
                        A2 = 1 - B2 - A0;
                    else
                    if (Order == 1)
                        A2 = 0;

                    break;

                case FilterClass.Notch:
                    // The clamp writes back to the property, so after this call a caller reads
                    // DBGain as 0 rather than the positive value it set.
                    if (DBGain > 0) DBGain = 0;
                    gain = Math.Pow(10, DBGain / 20);
                    // As in Peak, a cut narrows the bandwidth by the linear gain; positive gain was
                    // clamped to 0 above.
                    if (DBGain >= 0)
                        _q = Q;
                    else
                        _q = Q * Math.Pow(10, DBGain / 20);
                    CalcB1B2(_q);

                    A0 = 0.5 * (gain + 1 + (gain - 1) * B2);
                    A1 = -B1;
                    if (Order >= 2)
                        A2 = 1 - B2 - A0;
                    else
                    if (Order == 1)
                        A2 = 0;
                    break;

                case FilterClass.AllPass:
                    // The numerator is the denominator's coefficients in reverse order, which
                    // keeps the magnitude flat at every frequency.
                    if (Order == 2)
                    {
                        A0 = -B2;
                        A1 = -B1;
                        A2 = 1;
                    }
                    else if (Order == 1)
                    {
                        A0 = -B1;
                        A1 = 1;
                    }
                    break;

                case FilterClass.LoPass:
                    if (Order == 2)
                    {
                        // A0 + A1 + A2 = 4 * A0 = 1 - B1 - B2, so the numerator's sum at z = 1
                        // follows the feedback terms.
                        A0 = (1 - B1 - B2) / 4;
                        A2 = A0;
                        A1 = 2 * A0;
                    }
                    else if (Order == 1)
                    {
                        A0 = (1 - B1) / 2;
                        A1 = A0;
                    }
                    break;

                case FilterClass.HiPass:
                    if (Order == 2)
                    {
                        // Here A0 - A1 + A2 = 4 * A0 = 1 + B1 - B2, the same relation evaluated at
                        // z = -1, the Nyquist frequency.
                        A0 = (1 + B1 - B2) / 4;
                        A2 = A0;
                        A1 = -2 * A0;
                    }
                    else if (Order == 1)
                    {
                        A0 = (1 + B1) / 2;
                        A1 = -A0;
                    }
                    break;
            }

            // This runs after the class branch, so order 0 zeroes all coefficients and order 1
            // forces A2 and B2 to 0 whatever the branch wrote.
            if (Order == 0)
            {
                A0 = 0;
                A1 = 0;
                A2 = 0;
                B1 = 0;
                B2 = 0;
            }
            else if (Order == 1)
            {
                A2 = 0;
                B2 = 0;
            }
        }
    }
}
