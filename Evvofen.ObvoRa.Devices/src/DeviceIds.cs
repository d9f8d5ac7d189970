/*
 * Enums and small capability interfaces for devices: report action items, PoE types, kernel
 * version, build number, LED brightness, screen orientation, CobraNet background music, PoE power
 * matching and relays. Most interfaces pair a property with async methods that get or set the same
 * value.
 */
namespace Evvofen.ObvoRa.Devices
{
	/// <summary>
	/// Values are explicit, so reordering members keeps their numbers; None is 0.
	/// </summary>
	public enum ReportActionItem
	{
		None = 0,
		Aio = 1,
		Mtc = 2,
		Lvio = 3,
		Nsc = 4,
		Ry = 5,
		E528 = 6,
		Sk528 = 7,
	}

	public interface IKernelDevice
	{
		#region Properties

		string KernelVersion { get; }

		#endregion

		#region Methods

		System.Threading.Tasks.Task<string> GetKernelVersionAsync();

		#endregion
	}
    public interface IBuildTrackableDevice
    {
        #region Properties

        /// <summary>
        /// Both this property and GetBuildNumberAsync are nullable, so callers must allow for a
        /// missing number.
        /// </summary>
        int? BuildNumber { get; }

        #endregion

        #region Methods

        System.Threading.Tasks.Task<int?> GetBuildNumberAsync();

        #endregion
    }

    /// <summary>
    /// Explicit numbers keep each member's value fixed even as members are added; the highest is
    /// 11.
    /// </summary>
    public enum PoEType
	{
		None     = 0,
		Auto            = 1,
		PoE             = 2,
		PoEPlus         = 3,
		PoEPlusPlusType3 = 4,
		PoEPlusPlusType4 = 5,
		// Members the Obsania amplifiers use, added after the existing numbers.
		ATPlus = 6,
		UPoE = 7,
		PoEPlusA = 8,
		PoEPlusB = 9,
		PoEStandard = 10,
		PoEHighPower = 11
	}

    public interface IPoEEnabled
	{
		#region Properties

		PoEType PoEType { get; }

		#endregion

		#region Methods

		System.Threading.Tasks.Task<PoEType> GetPoETypeAsync();

		System.Threading.Tasks.Task SetPoETypeAsync(PoEType poeType);

		/// <summary>
		///     Gets a list of available PoE types for the device
		/// </summary>
		/// <returns>List of available PoE options</returns>
		System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<PoEType>> GetAvailablePoETypesAsync();

		/// <summary>
		///     Checks if a specific PoE type is available for the device
		/// </summary>
		/// <param name="poeType">PoE type to check</param>
		/// <returns>True if the PoE type is available, false otherwise</returns>
		System.Threading.Tasks.Task<bool> IsPoETypeAvailableAsync(PoEType poeType);

		#endregion
	}

    public interface ILEDBrightness
	{
		#region Properties

		int LEDBrightness { get; }

		#endregion

		#region Methods

		System.Threading.Tasks.Task SetLEDBrightnessAsync(int brightness);
		System.Threading.Tasks.Task<int> GetLEDBrightnessAsync();

		#endregion
	}

    public interface IScreenOrientable : IDevice
	{
		#region Properties

		bool IsHorizontal { get; }

		#endregion

		#region Accessors

		System.Threading.Tasks.Task<bool> GetIsHorizontalAsync();

		#endregion
	}

    public interface ICobranetBgmDevice : ICobranetDevice
	{
		#region Methods

		Configuration.Cobranet.ICobranetReceiver GetBgmReceiver();

		System.Threading.Tasks.Task RouteCobranetBgmToZoneAsync(int zoneId, int bgmChannel);

		#endregion
	}

    public interface IPoePowerMatchGain
	{
		#region Properties

		bool PoePowerMatchGainEnabled { get; set; }
		int  PoePowerPercentage { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// The enable flag and the power percentage are set together in one call, but reading them
		/// back takes two separate methods.
		/// </summary>
		System.Threading.Tasks.Task SetPoePowerMatchGainEnabledAsync(bool enabled, int poePower);

		System.Threading.Tasks.Task<bool> GetPoePowerMatchGainEnabledAsync();

		System.Threading.Tasks.Task<int> GetPoePowerPercentageAsync();

		#endregion
	}
    /// <summary>
    /// The out modifier makes the interface covariant, so a device with a more derived relay
    /// channel type can be used where one with IRelayChannel is expected.
    /// </summary>
    public interface IRelayDevice<out TRelayChannel> : IDevice,
                                                       Generic.IHasRelays<TRelayChannel>
           where TRelayChannel : Configuration.Channels.Outputs.IRelayChannel
    {
        #region Properties
        int NumberOfRelays { get; }

        #endregion

        #region Accessors

        /// <summary>
        /// Commands are keyed by int relay number, and dictionary keys are unique, so each relay
        /// gets at most one command per call.
        /// </summary>
        System.Threading.Tasks.Task ControlRelaysAsync(
            global::System.Collections.Generic.Dictionary<int, Configuration.RelayCommand> relayCommands);
        /// <summary>
        /// Because of params, a call with no arguments passes an empty array. The result maps each
        /// relay number to a bool state.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<int, bool>>
        GetRelayStatesAsync(params int[] relayNumbers);
        #endregion
    }
}
