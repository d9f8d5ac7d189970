using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Linq;
using System.Xml.Linq;
using MSTypes = System.Collections.Generic;


namespace Evvofen.ObvoRa.Devices.Helpers
{
    /// <summary>
    /// Static helpers that convert between engineering values (dB, Hz, octaves) and the fixed-point
    /// filter coefficients the device stores.
    /// </summary>
    public static class DspHelper
    {
        public const Double SnmpScaleFactor = 1.0;
        public const Double SnmpSampleRate = 48000.0;
        public const Double SnmpBlockSize = 16.0;
        public const Double SnmpRampTimeConst = 0.075;
        public const Double SnmpClipHoldTime = 1.0;
        /// <summary>
        /// Equals SnmpSampleRate divided by SnmpBlockSize: 48000 / 16 = 3000.
        /// </summary>
        public const Double SnmpBlockRate = 3000;

        #region Crunched Value Calculations

        /// <summary>
        /// Find the Crunched Gain from the decibel value returned
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double CrunchGain(double value)
        {
            // Gain is clamped to +12 dB before conversion, so larger requests give the +12 dB
            // result. Example: 0 dB gives 10^0 * 2^29 = 536870912.
            Double pow1 = Math.Min(value, +12) / 20; // Convert to pow function
            // The result is linear gain in a 2^29 fixed-point scale, so unity is 2^29. The Max
            // against 0 has no effect, because a power of 10 is always positive.
            Double pow2 = Math.Max(Math.Pow(10, pow1) * Math.Pow(2, 29), 0);

            return pow2;
        }

        /// <summary>
        /// Find the Crunched Omega from the Request Frequency
        /// </summary>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public static double CrunchOmega(double frequency)
        {
            const double Pi = Math.PI;

            // Converts Hz to radians per sample at 48 kHz. Example: 1000 Hz gives 2π * 1000 /
            // 48000 ≈ 0.1309.
            return ((2 * Pi) * frequency) / DspHelper.SnmpSampleRate;
        }

        /// <summary>
        /// Find the Crunched Frequency from the given Omega value
        /// </summary>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static double CrunchFrequency(double omega)
        {
            const double Pi = Math.PI;
            double d;
            d = (omega * SnmpSampleRate) / (2 * Pi);
            // Negative omegas are reported as 0 Hz rather than as a negative frequency.
            return d > 0 ? d : 0;
        }

        /// <summary>
        /// Find the Crunched A1 value from the provided Order value and Crunched Omega Value
        /// Order must be 1, 2 or 3, otherwise 0 is returned
        /// </summary>
        /// <param name="order"></param>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Int32 CrunchA1(Int32 order, Double omega)
        {
            const double Pi = Math.PI;
            if (order == 1)
            {
                // The result is scaled by 2^31 and cast to Int32. If the ratio is 1.0 or more, the
                // cast overflows instead of saturating.
                return (Int32)((Math.Cos(omega) + Math.Sin(omega) - 1) / (Math.Cos(omega) - Math.Sin(omega) - 1) * Math.Pow(2, 31));
            }
            else if (order == 2 || order == 3)
            {
                // This factor is 2·sin(π/4) ≈ 1.414 for order 2 and 2·sin(π/6) = 1.0 for order 3.
                double sin = 2 * Math.Sin(Pi / (2 * order));
                return (Int32)((2 - sin * Math.Sin(omega)) / (2 + sin * Math.Sin(omega)) * Math.Pow(2, 31));
            }
            else
                return 0;
        }

        /// <summary>
        /// Caclulate A2 value from given Order and Omega value
        /// Order MUST be 3, otherwise it is skipped and 0 is returned
        /// </summary>
        /// <param name="order"></param>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Int32 CrunchA2(Int32 order, Double omega)
        {
            Int32 a = 0;
            if (order == 3)
            {
                // Order 3 uses the same first-order expression as CrunchA1 with order 1.
                a = (Int32)((Math.Cos(omega) + Math.Sin(omega) - 1) / (Math.Cos(omega) - Math.Sin(omega) - 1) * Math.Pow(2, 31));
            }
            return a;
        }

        /// <summary>
        /// Calculate Crunched B from the Omega value
        /// </summary>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Int32 CrunchB(Double omega)
        {
            // cos(omega) in Q31 format. At omega = 0 the value 2^31 does not fit in Int32, so the
            // cast overflows.
            return (Int32)(Math.Cos(omega) * Math.Pow(2, 31));
        }

        /// <summary>
        /// Calculate the Uncrunched Omega value from the Crunched B value
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Double CrunchOmegaWithB(Int32 b)
        {
            // Inverts CrunchB by scaling back from Q31. Acos returns a value in 0..π.
            Double c = b / Math.Pow(2, 31);

            return Math.Acos(c);
        }

        /// <summary>
        /// Calculate the Crunched X value from the Bandwidth
        /// </summary>
        /// <param name="bandwidth"></param>
        /// <returns></returns>
        public static Double CrunchX(double bandwidth)
        {
            Double value1 = Math.Pow(2, bandwidth);

            // Maps a bandwidth in octaves to a Q-like ratio. Example: 1 octave gives √2 / (2 − 1)
            // ≈ 1.414. A bandwidth of 0 divides by zero.
            return Math.Sqrt(value1) / (value1 - 1);
        }

        /// <summary>
        /// Calculate Crunched X value from the Crunched Y value and Crunched Omega value
        /// </summary>
        /// <param name="y"></param>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Double CrunchX(Double y, Double omega)
        {
            // Inverse of CrunchY for the same omega. It is infinite when y equals omega.
            return (omega * y) / ((omega * omega) - (y * y));
        }

        /// <summary>
        /// Calculate Crunhed Y value from Crunched X value and Crunched Omega value
        /// </summary>
        /// <param name="x"></param>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Double CrunchY(Double x, Double omega)
        {
            // x = 0 gives 0/0, which is NaN.
            return omega * (Math.Sqrt((4 * x * x) + 1) - 1) / (2 * x);
        }

        /// <summary>
        /// Calculate the Q value of the dsp shape
        /// </summary>
        /// <param name="y"></param>
        /// <param name="omega"></param>
        /// <param name="gain"></param>
        /// <returns></returns>
        public static Double CrunchQ(Double y, Double omega, Double gain)
        {
            Double q = Math.Sin(y) * Math.Sin(omega) / (2 * (Math.Cos(y) - Math.Cos(omega)));
            
            // For cuts, Q is scaled by the linear gain: CrunchGain(g) / 2^29 is 10^(g/20). The
            // overload that takes A divides by the same factor, so the two stay inverses.
            if(gain < 0)
                q = q * CrunchGain(gain) / Math.Pow(2, 29);
            
            return q;
        }

        /// <summary>
        /// Calculate the Q value of the dsp shape from the A value directly
        /// </summary>
        /// <param name="a"></param>
        /// <param name="omega"></param>
        /// <param name="gain"></param>
        /// <returns></returns>
        public static Double CrunchQ(Int32 a, Double omega, Double gain)
        {
            // Derives Q back from the Q31 coefficient a. The denominator is zero when a = 2^31,
            // which an Int32 cannot hold.
            Double q = a * Math.Sin(omega) / (Math.Pow(2, 32) - (2.0 * a)) + (Math.Pow(2, 31) * Math.Sin(omega)) / (Math.Pow(2, 32) - (2.0 * a));

            if (gain < 0)
                q = q * Math.Pow(2, 29) / CrunchGain(gain);

            return q;
        }

        /// <summary>
        /// Calculate the A value of the dsp shape
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="bandwidth"></param>
        /// <param name="gain"></param>
        /// <returns></returns>
        public static Int32 CrunchA(Double frequency, Double bandwidth, Double gain)
        {
            Double omega = CrunchOmega(frequency);
            Double q = CrunchQ(CrunchY(CrunchX(bandwidth), omega), omega, gain);

            // Q31 coefficient (2q − sin ω) / (2q + sin ω). CrunchBandwidth reverses this chain.
            return (Int32)((2 * q - Math.Sin(omega)) / (2 * q + Math.Sin(omega)) * Math.Pow(2, 31));
        }

        /// <summary>
        /// Calculate the Y value from the Q value and Omega value
        /// </summary>
        /// <param name="q"></param>
        /// <param name="omega"></param>
        /// <returns></returns>
        public static Double CrunchYFromQ(Double q, Double omega)
        {
            const double Pi = Math.PI;

            // Reconstructs y from Q and omega. It divides by q, so q = 0 yields an infinite or NaN
            // result.
            return 2 * Math.Atan(0.5 * (Math.Sqrt(4 * q * q + 1) * Math.Tan(0.5 * omega) - Math.Tan(0.5 * omega)) / q);
        }

        /// <summary>
        /// Calculate the Bandwidth value from the Frequency value and A value of the dsp shape
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="a"></param>
        /// <param name="gain"></param>
        /// <returns></returns>
        public static Double CrunchBandwidth(Double frequency, Int32 a, Double gain)
        {
            Double omega = CrunchOmega(frequency);
            Double x = CrunchX(CrunchYFromQ(CrunchQ(a, omega, gain), omega), omega);

            // The result is log2((2x² + √(4x² + 1) + 1) / (2x²)), which turns x back into a bandwidth in
            // octaves.
            return Math.Log((2 * x * x + Math.Sqrt(4 * x * x + 1) + 1) / (2 * x * x)) / Math.Log(2);
        }

        /// <summary>
        /// Returns null when no matching device element, coefficient element or oid attribute
        /// exists. SingleOrDefault throws if more than one element matches.
        /// </summary>
        internal static string ReadOidFromDspXml(this XElement parent, string path, string type, string coefficient)
        {
            XElement deviceElement = parent.DescendantsAndSelf("device")
                                           .SingleOrDefault(a => (string)a.Attribute("path") == path && (string)a.Attribute("type") == type);

            XElement coefficientElement = deviceElement?.Elements("coefficient")
                                                        .SingleOrDefault(a => (string)a.Attribute("name") == coefficient);

            return coefficientElement?.Attribute("oid")?.Value;
        }
        #endregion Crunched Value Calculations
    }
}
