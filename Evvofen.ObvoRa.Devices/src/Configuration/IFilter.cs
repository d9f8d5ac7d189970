/*
 * Interfaces for equalizer bands, pass and parametric filters, muting and saving, plus enums that
 * classify filters and ambient modes. Parametric and pass filters build on IEQCurveBand; one adds
 * gain and bandwidth, the other adds slope.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration
{
	public interface IEQCurveBand : IBypassable
	{
		#region Properties

		double             CenterFrequency { get; set; }
		EQFilterClasses FilterClass     { get; set; }
		FilterTypes     FilterType      { get; set; }

		#endregion

		#region Accessors

		Task SetCenterFrequencyAsync(double centerFrequency);
		Task<double> GetCenterFrequencyAsync();

		#endregion
		/// <summary>
		/// These have the same signatures as ILoadSaveable but are declared here directly. A band
		/// therefore does not count as an ILoadSaveable unless its class also lists that interface.
		/// </summary>
		Task SaveAsync();
		Task LoadAsync();
	}

	public interface ILoadSaveable
	{
		#region Accessors

		Task SaveAsync();
		Task LoadAsync();

		#endregion
	}

	public interface IParametricEQFilter : IEQCurveBand, IBypassable
	{
		#region Properties

		double Gain      { get; set; }
		double Bandwidth { get; set; }

		#endregion

		#region Accessors

		Task       SetGainAsync(double gain);
		Task<double> GetGainAsync();
		Task       SetBandwidthAsync(double            bandwidth);
		Task<double> GetBandwidthAsync();

		#endregion
	}

	public interface IEQPassFilter : IEQCurveBand, IBypassable
	{
		#region Properties

		int                Slope     { get; set; }

		#endregion

		#region Accessors

		Task SetSlopeAsync(int slope);
		Task<int> GetSlopeAsync();

		#endregion
	}

	public interface IMutable
	{
		#region Properties

		bool? MuteState { get; set; }

		#endregion

		#region Accessors

		Task<bool> GetMuteStateAsync();
		Task       SetMuteStateAsync(bool muteState);

		#endregion
	}

	/// <summary>
	/// Values are implicit and count from 0 in declaration order, so Critical is 3 and
	/// Tschebyscheff is 4. Inserting a member renumbers every member after it.
	/// </summary>
	public enum EQFilterClasses
	{
		Butterworth,
		Bessel,
		LinkwitzRiley,
		// Classes Discover's sound-mask editor offers for T112 models, added after the others.
		Critical,
		Tschebyscheff
	}

	/// <summary>
	/// Also implicitly numbered: Peaking is 0, Disabled is 7 and BandPass is 8.
	/// </summary>
	public enum FilterTypes
	{
		Peaking,
		Notch,
		HighPass,
		LowPass,
		AllPass,
		ShelfHigh,
		ShelfLow,
		Disabled,
		BandPass
	}

	public enum AmbientMode
	{
		Fixed     = 0,
		Automatic = 1,
		Slaved    = 2
	}
}
