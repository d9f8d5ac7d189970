using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evvofen.ObvoRa.Controls.EQ
{
	/// <summary>
	/// Holds one section's design inputs and computes its A (numerator) and B (denominator)
	/// coefficients for a 48 kHz sample rate.
	/// </summary>
	public class FilterSectionConstants
	{
		public enum FilterClass { None, Peak, AllPass, LoPass, Notch, HiPass };
		public FilterClass Class { get; set; }
		public double DBGain { get; set; }

		#region constants
		/// <summary>
		/// Filter Order 2 for band pass type, 1 for hi pass/lo pass type
		/// </summary>
		public int Order { get; set; }
		/// <summary>
		/// Bandwidth coefficient
		/// </summary>
		public double Q { get; set; }
		/// <summary>
		/// Hi-pass, Lo-pass cut-off gamma Coefficient
		/// </summary>
		public double Gamma { get; set; }
		#region constructors

		/// <summary>
		/// Generic constructor for a filter section
		/// </summary>
		/// <param name="order">Filter Order 2 for band pass type, 1 for hi pass/lo pass type</param>
		/// <param name="q">Bandwidth coefficient</param>
		/// <param name="gamma">Hi-pass, Lo-pass cut-off gamma Coefficient</param>
		public FilterSectionConstants(int order, double q, double gamma)
		{
			Order = order;
			Q = q;
			Gamma = gamma;
		}
		/// <summary>
		/// Default constructor for a filter section, including Order = 1, Q = 0, Gamma = 0
		/// </summary>
		public FilterSectionConstants()
		{
			Order = 1;
			Q = 0.0;
			Gamma = 0.0;
		}
		#endregion

		#region A Coefficients
		/// <summary>
		/// Numerator Coefficient A0
		/// </summary>
		public double A0 { get; set; }
		/// <summary>
		/// Numerator Coefficient A1
		/// </summary>
		public double A1 { get; set; }
		/// <summary>
		/// Numerator Coefficient A2
		/// </summary>
		public double A2 { get; set; }
		#endregion

		#region B Coefficients
		/// <summary>
		/// omega constant variable
		/// </summary>
		double omega;
		double cosOmega;
		double cos2Omega;
		double sinOmega;
		double sin2Omega;
		/// <summary>
		/// angular frequency (in radians per sample)
		/// </summary>
		public double Omega
		{
			get { return omega; }
			set
			{
				// Caching the trig values keeps the read-only properties in step with Omega; they
				// are only refreshed through this setter.
				omega = value;
				cosOmega = Math.Cos(omega);
				cos2Omega = Math.Cos(2 * omega);
				sinOmega = Math.Sin(omega);
				sin2Omega = Math.Sin(2 * omega);
			}
		}

		/// <summary>
		/// Cos of Omega
		/// </summary>
		public double CosOmega
		{
			get { return cosOmega; }
		}
		/// <summary>
		/// Cos of 2 * Omega
		/// </summary>
		public double Cos2Omega
		{
			get { return cos2Omega; }
		}
		/// <summary>
		/// Sine of Omega
		/// </summary>
		public double SinOmega
		{
			get { return sinOmega; }
		}
		/// <summary>
		/// Sine of 2 * Omega
		/// </summary>
		public double Sin2Omega
		{
			get { return sin2Omega; }
		}
		/// <summary>
		/// Denominator Coefficient B1
		/// </summary>
		public double B1 { get; set; }
		/// <summary>
		/// Denominator Coefficient B2
		/// </summary>
		public double B2 { get; set; }
		#endregion

		#region w0 related
		/// <summary>
		/// center frequency in radians per sample
		/// </summary>
		public double W0 { get; set; }
		double centerFreq;
		/// <summary>
		/// Center frequency in Hz
		/// </summary>
		public double CenterFreq
		{
			get { return centerFreq; }
			set
			{
				centerFreq = value;
				// Example: 1000 Hz gives W0 = 2π·1000/48000 ≈ 0.1309 rad per sample.
				W0 = 2 * Math.PI * centerFreq / 48000.0;
				// Gamma scaling depends on Class at the moment this is set; changing Class later
				// does not recompute W0.
				if (Class == FilterClass.HiPass)
					W0 *= Gamma;
				if (Class == FilterClass.LoPass)
					W0 /= Gamma;
			}
		}
		#endregion
		#endregion

		#region computed members
		/// <summary>
		/// qVal is passed in rather than read from Q so Peak and Notch can use an adjusted Q.
		/// </summary>
		public void CalcB1B2(double qVal)
		{
			if (Order == 2)
			{
				B1 = 4.0 * qVal * Math.Cos(W0);
				// With W0 ≈ 0.1309 and qVal 0.7071: B1 ≈ 2.806/1.5448 ≈ 1.8165.
				B1 /= (Math.Sin(W0) + 2.0 * qVal);
				B2 = Math.Sin(W0) - 2.0 * qVal;
				B2 /= (Math.Sin(W0) + 2.0 * qVal);
			}
			else if (Order == 1)
			{
				B2 = 0;
				// Any Order other than 1 or 2 leaves B1 and B2 unchanged from the last call.
				B1 = (Math.Cos(W0 / 2.0) - Math.Sin(W0 / 2.0)) / (Math.Cos(W0 / 2.0) + Math.Sin(W0 / 2.0));
			}
		}

		public void ReCalculate()
		{
			// Sets B1 and B2 from the plain Q first; AllPass, LoPass and HiPass use these values
			// directly.
			CalcB1B2(Q);
			double speakGain;
			double qPrime;
			switch (Class)
			{
				case FilterClass.Peak:
					{
						speakGain = Math.Pow(10, (DBGain / 20.0));
						// For a cut, Q is scaled by the linear gain (for example -6 dB multiplies
						// Q by about 0.501), narrowing the relation between boost and cut.
						if (DBGain >= 0)
							qPrime = Q;
						else
							qPrime = Q * Math.Pow(10, (DBGain / 20.0));
						CalcB1B2(qPrime);
						A0 = 0.5 * (speakGain + 1.0 + (speakGain - 1.0) * B2);
						A1 = -B1;
						// Order 0 and negative orders fall through, leaving A2 unchanged until the
						// reset below.
						if (Order >= 2)
							A2 = 1 - B2 - A0;
						else if (Order == 1)
							A2 = 0;
					}
					break;
				case FilterClass.Notch:
					// Notch gain is clamped to 0 dB or less, and the clamp is written back to
					// DBGain.
					if (DBGain > 0.0)
						DBGain = 0.0;
					speakGain = Math.Pow(10, (DBGain / 20.0));
					// Here the Q scaling applies only for a cut, as in the peak case; positive gain
					// was clamped to 0 above.
					if (DBGain >= 0)
						qPrime = Q;
					else
						qPrime = Q * Math.Pow(10, (DBGain / 20.0));
					CalcB1B2(qPrime);
					A0 = 0.5 * (speakGain + 1.0 + (speakGain - 1.0) * B2);
					A1 = -B1;
					if (Order >= 2)
						A2 = 1 - B2 - A0;
					else if (Order == 1)
						A2 = 0;
					break;
				case FilterClass.AllPass:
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
						// Choosing A0 this way makes the DC gain 1: (A0+A1+A2) equals (1-B1-B2).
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
						// Choosing A0 this way makes the gain at Nyquist 1, matching the low-pass
						// case mirrored about half the sample rate.
						A0 = (1 + B1 - B2) / 4.0;
						A2 = A0;
						A1 = -2 * A0;
					}
					else if (Order == 1)
					{
						A0 = (1 + B1) / 2.0;
						A1 = -A0;
					}
					break;
				case FilterClass.None:
					break;
				default:
					break;
			}
			// These resets run after every class so order 0 always outputs zero coefficients and
			// order 1 never keeps stale second-order terms.
			if (Order == 0)
			{
				A0 = 0;
				A1 = 0;
				A2 = 0;
				B1 = 0;
				B2 = 0;
			}
			if (Order == 1)
			{
				A2 = 0;
				B2 = 0;
			}
		}

		public double FrequencyHz
		{
			get { return frequencyHz; }
			set
			{
				frequencyHz = value;
				// Integer 48000 is fine here because the product is already a double.
				Omega = 2 * System.Math.PI * FrequencyHz / 48000;
			}
		}
		double frequencyHz;
		#endregion

	}

}
