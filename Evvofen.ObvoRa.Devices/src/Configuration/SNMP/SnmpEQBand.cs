using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
#region SNMP EQ Stuff
	public abstract class SnmpEQBand : IEQCurveBand, IBypassable
	{
		protected SnmpEQBand(EqBand band)
		{
			Band = band;
		}
		
		public EqBand Band { get; }
		
		public bool? IsBypassed { get; set; }
		public double CenterFrequency { get; set; }
		public EQFilterClasses FilterClass { get; set; }
		
		
		/// <summary>
		/// This maps the device type string to a filter type. Both "HP" and "HP1" map to HighPass
		/// and both "LP" and "LP1" to LowPass, so slope is lost here. Unknown strings read as
		/// Disabled.
		/// </summary>
		public virtual FilterTypes FilterType
		{
			get
			{
				switch (Band.Type.Value.Value)
				{
					case "HP":
					case "HP1":
						return FilterTypes.HighPass;
					case "LP":
					case "LP1":
						return FilterTypes.LowPass;
					case "Bypass":
						return FilterTypes.Disabled;
					case "Notch":
						return FilterTypes.Notch;
					case "Peak":
						return FilterTypes.Peaking;
					default:
						return FilterTypes.Disabled;
				}
			}
			// The setter only changes the cached string and does not write to the device. The
			// shelf types are silently ignored.
			set
			{
				switch (value)
				{
					case FilterTypes.AllPass:
						throw new InvalidOperationException("No all pass filter available");
					case FilterTypes.Disabled:
						Band.Type.Value.Value = "Bypass";
						break;
					case FilterTypes.HighPass:
						Band.Type.Value.Value = "HP";
						break;
					case FilterTypes.LowPass:
						Band.Type.Value.Value = "LP";
						break;
					case FilterTypes.Notch:
						Band.Type.Value.Value = "Notch";
						break;
					case FilterTypes.Peaking:
						Band.Type.Value.Value = "Peak";
						break;
					case FilterTypes.ShelfHigh:
					case FilterTypes.ShelfLow:
					default:
						break;
				}
			}
		}

		protected abstract Task SetFilterTypeAsync(FilterTypes filterType);
		
		public async Task SetCenterFrequencyAsync(double centerFrequency)
		{
			// The frequency is truncated to a whole number before it is sent. For example, 1000.7
			// is stored and cached as 1000.
			await Band.Frequency.SetAsync((Integer32)(Int32)centerFrequency).ConfigureAwait(false);
			CenterFrequency = (Int32)centerFrequency;
		}

		public async Task<double> GetCenterFrequencyAsync()
		{
			var resp = await Band.Frequency.GetAsync().ConfigureAwait(false);
			CenterFrequency = (int)resp;
			return CenterFrequency;
		}

		public async Task<bool> GetIsBypassedAsync()
		{
			var resp = await Band.Type.GetAsync().ConfigureAwait(false);
			// Only the exact string "Bypass" counts as bypassed. Any other type string, including
			// unknown ones, reads as not bypassed.
			IsBypassed = (string)resp == "Bypass";
			return IsBypassed.Value;
		}

		public abstract Task SetIsBypassedAsync(bool isBypassed);

		/// <summary>
		/// The order matters here. Bypass is applied first so that SetFilterTypeAsync sees the
		/// current IsBypassed, and the 50 ms delays space out consecutive sets to the device.
		/// </summary>
		public virtual async Task SaveAsync()
		{
			// A null IsBypassed is saved as not bypassed.
			await SetIsBypassedAsync(IsBypassed.GetValueOrDefault()).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
			await SetCenterFrequencyAsync(CenterFrequency).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
			await SetFilterTypeAsync(FilterType).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
		}

		public virtual async Task LoadAsync()
		{
			await GetCenterFrequencyAsync().ConfigureAwait(false);
			await GetIsBypassedAsync().ConfigureAwait(false);
		}
	}

	/// <summary>
	/// An SnmpEqBand for parametric EQ
	/// </summary>
	public class SnmpParametricEQBand : SnmpEQBand, IParametricEQFilter
	{
		public SnmpParametricEQBand(EqBand band) : base(band) { }

		protected override async Task SetFilterTypeAsync(FilterTypes filterType)
		{
			// Any state other than an explicit false for IsBypassed, including null, writes
			// "Bypass".
			if (IsBypassed == false && filterType != FilterTypes.Disabled)
			{
				//for parametric bands currently supported types are notch and peaking. they peak and notch up or down
				//and whatever combination thereof is requested. "what you see is what you get"
				switch (filterType)
				{
					case FilterTypes.Notch:
						await Band.Type.SetAsync("Notch").ConfigureAwait(false);
						FilterType = filterType;
						break;
					case FilterTypes.Peaking:
						await Band.Type.SetAsync("Peak").ConfigureAwait(false);
						FilterType = filterType;
						break;
					default:
					{
						await Band.Type.SetAsync("Bypass").ConfigureAwait(false);
						FilterType = FilterTypes.Disabled;
						break;
					}
				}
			}
			else
			{
				await Band.Type.SetAsync("Bypass").ConfigureAwait(false);
				FilterType = FilterTypes.Disabled;
			}
		}

		public override async Task SetIsBypassedAsync(bool isBypassed)
		{
			if (!isBypassed)
			{
				IsBypassed = false;
				//for parametric filter the only way a filter can be NOT bypassed is if it's turned into a peak or notch
				if (FilterType == FilterTypes.Disabled || FilterType == FilterTypes.Peaking || FilterType == FilterTypes.Notch)
				{
					// Re-sending the cached type turns the band on. If the cached type is
					// Disabled, the band is written as "Bypass" anyway.
					await SetFilterTypeAsync(FilterType).ConfigureAwait(false);
					IsBypassed = false;
				}
			}
			else
			{
				await SetFilterTypeAsync(FilterTypes.Disabled).ConfigureAwait(false);
				IsBypassed = true;
			}
		}

		public double Gain { get; set; }
		public double Bandwidth { get; set; }

		public async Task SetGainAsync(double gain)
		{
			// Gain is truncated to a whole number. For example, -3.5 becomes -3.
			await Band.Gain.SetAsync((Integer32)(int)gain).ConfigureAwait(false);
			Gain = (Int32)gain;
		}
		public async Task<double> GetGainAsync()
		{
			var resp =await Band.Gain.GetAsync().ConfigureAwait(false);
			Gain = (int)resp;
			return Gain;
		}

		public async Task SetBandwidthAsync(double bandwidth)
		{
			// The sign is discarded and a floor of 0.001 avoids dividing by zero when the
			// bandwidth is 0.
			bandwidth = Math.Abs(bandwidth);
			if (bandwidth < 0.001)
				bandwidth = 0.001;
			// This converts a bandwidth in octaves to Q using Q = 1 / (2^(N/2) - 2^(-N/2)). For
			// example, 1 octave gives about 1.414.
			var valueToSet = 1 / (Math.Pow(2, bandwidth / 2) - Math.Pow(2, -bandwidth / 2));
			await Band.Q.SetAsync((FixedPoint16X16)valueToSet).ConfigureAwait(false);
			Bandwidth = bandwidth;
		}

		public async Task<double> GetBandwidthAsync()
		{
			var qFactor = (double)await Band.Q.GetAsync().ConfigureAwait(false);
			// This is the inverse of the Q formula, N = 2/ln2 * asinh(1/(2Q)). A Q of 1.414
			// returns about 1 octave. Unlike the other getters, it does not update the cached
			// Bandwidth.
			var expectedBandwidth = 2/Math.Log(2) * SinHInverse(1/(2*qFactor));
			return expectedBandwidth;
		}

		private static double SinHInverse(double x)
		{
			return Math.Log(x + Math.Sqrt(x * x + 1));
		}
		
		public override async Task SaveAsync()
		{
			await base.SaveAsync().ConfigureAwait(false);
			await SetBandwidthAsync(Bandwidth).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
			await SetGainAsync(Gain).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
		}

		public override async Task LoadAsync()
		{
			await base.LoadAsync().ConfigureAwait(false);
			await GetGainAsync().ConfigureAwait(false);
			Bandwidth = await GetBandwidthAsync().ConfigureAwait(false);
		}
	}
#endregion
#region AV300 SNMP Specific EQ Stuff
	/// <summary>
	/// An SnmpEQBand for pass filters, i.e. HighPass and LowPass
	/// </summary>
	public class SnmpPassEQBand : SnmpEQBand, IEQPassFilter
	{
		public FilterTypes LockType { get; }
		private int _slope = 0;
		/// <summary>
		/// An unknown slope, such as 0 after a load, reads as 6.
		/// </summary>
		public int Slope
		{
			get
			{
				//after [re]loading _slope will be 0 so we don't know yet.
				//per the spec, should always be either 6 or 12 according to frequency/band
				if (_slope != 6 && _slope != 12)
					_slope = 6;
				return _slope;
			}
			set { _slope = value; }
		}

		public override FilterTypes FilterType
		{
			get
			{
				var filterType = base.FilterType;
				// Any type other than LockType reads as Disabled, so a low-pass band never reports
				// HighPass.
				if (filterType != LockType && filterType != FilterTypes.Disabled)
					filterType = FilterTypes.Disabled;
				return filterType;
			}
			set
			{
				// Values other than LockType and Disabled are ignored.
				if (value == LockType || value == FilterTypes.Disabled)
					base.FilterType = value;
			}
		}

		public SnmpPassEQBand(EqBand band, FilterTypes lockType) : base(band)
		{
			LockType = lockType;
		}

		/// <summary>
		/// Sets the slope in dB / Octave
		/// </summary>
		/// <param name="slope"></param>
		/// <returns></returns>
		public async Task SetSlopeAsync(int slope)
		{
			//if the filter type is being set to disabled, then
			//upon disabling (i.e. IsBypassed == true), we keep
			//track of its slope so when it's re-enabled, we can
			//restore all the settings.
			if (IsBypassed == true)
				return; //do not want to enable the filter (or set slope) when the filter is bypassed
			
			//we could do the below in a single switch statement * if and only if * slope is known, which is only after [re]loading.
			//it makes code so much easier to just use a switch statement on LockType and then, internally, set the filter type correctly based on e.g. Slope
			switch (LockType)
			{
				case FilterTypes.HighPass:
					switch (slope)
					{
						// "HP1" is 6 dB/octave and "HP" is 12. The low-pass case below maps the
						// same way.
						case 6: //must set high pass
							await Band.Type.SetAsync("HP1").ConfigureAwait(false);
							Slope = slope;
							break;
						case 12:
							await Band.Type.SetAsync("HP").ConfigureAwait(false);
							Slope = slope;
							break;
					}
					break;
				case FilterTypes.LowPass:
					switch (slope)
					{
						case 6:
							await Band.Type.SetAsync("LP1").ConfigureAwait(false);
							Slope = slope;
							break;
						case 12:
							await Band.Type.SetAsync("LP").ConfigureAwait(false);
							Slope = slope;
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Gets the slope of the filter in dB / Octave
		/// </summary>
		/// <returns></returns>
		public async Task<int> GetSlopeAsync()
		{
			var type = await Band.Type.GetAsync().ConfigureAwait(false);
			// Any other type, including "Bypass", stores 0. The Slope getter then reports this as
			// 6, and GetSlopeAsync returns 6.
			switch ((string)type)
			{
				case "HP":
				case "LP":
					Slope = 12;
					break;
				case "HP1":
				case "LP1":
					Slope = 6;
					break;
				default:
					Slope = 0;
					break;
			}
			return Slope;
		}

		protected override async Task SetFilterTypeAsync(FilterTypes filterType)
		{
			if (IsBypassed == false && filterType != FilterTypes.Disabled)
			{
				//For a pass filter, we don't pass in just HighPass and LowPass, we pass in Slope, too
				if (filterType == FilterTypes.HighPass && Slope == 12)
				{
					await Band.Type.SetAsync("HP").ConfigureAwait(false);
					FilterType = filterType;
				}
				else if (filterType == FilterTypes.HighPass && Slope == 6)
				{
					await Band.Type.SetAsync("HP1").ConfigureAwait(false);
					FilterType = filterType;
				}
				else if (filterType == FilterTypes.LowPass && Slope == 12)
				{
					await Band.Type.SetAsync("LP").ConfigureAwait(false);
					FilterType = filterType;
				}
				else if (filterType == FilterTypes.LowPass && Slope == 6)
				{
					await Band.Type.SetAsync("LP1").ConfigureAwait(false);
					FilterType = filterType;
				}
			}
			else
			{
				await Band.Type.SetAsync("Bypass").ConfigureAwait(false);
				FilterType = FilterTypes.Disabled;
			}
		}

		public override async Task SetIsBypassedAsync(bool isBypassed)
		{
			if (!isBypassed)
			{
				IsBypassed = false;
				switch (LockType)
				{
					case FilterTypes.HighPass:
						await SetFilterTypeAsync(FilterTypes.HighPass).ConfigureAwait(false);
						break;
					case FilterTypes.LowPass:
						await SetFilterTypeAsync(FilterTypes.LowPass).ConfigureAwait(false);
						break;
					default:
						break;
				}
			}
			else
			{
				// IsBypassed is set before the call so that SetFilterTypeAsync takes the "Bypass"
				// branch.
				IsBypassed = true;
				await SetFilterTypeAsync(FilterTypes.Disabled).ConfigureAwait(false);
			}
		}

		public override async Task SaveAsync()
		{
			await base.SaveAsync().ConfigureAwait(false);
			// This runs after the base save, so the slope is only rewritten when the band is not
			// bypassed.
			await SetSlopeAsync(Slope).ConfigureAwait(false);
			await Task.Delay(50).ConfigureAwait(false);
		}

		public override async Task LoadAsync()
		{
			await base.LoadAsync().ConfigureAwait(false);
			await GetSlopeAsync().ConfigureAwait(false);
		}
	}
#endregion
}
