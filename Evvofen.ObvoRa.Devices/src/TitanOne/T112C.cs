/*
 * Models a frame with twelve aux inputs, one CobraNet subunit and twelve output channels, where
 * the channels are built only after a connection is first obtained. Parse builds an instance from
 * a JSON configuration, and InitializeAsync reads the /network settings to fill in the CobraNet
 * module's MAC. Output channels route a CobraNet bundle or a local input into the BGM and monitor
 * paths by setting router and selector values on the owning frame. Aux inputs send BGM to the
 * network through NetOut selectors, and the first such call sets all 24 selectors to the dead-end
 * value. Channels is null until GetConnectionAsync succeeds with a non-null connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using Newtonsoft.Json.Linq;

namespace Evvofen.ObvoRa.Devices.TitanOne;
public class T112C : TitanOneFrame
	, IContainsSubunits<GenericCobranetDevice>, IContainsSubunits
	, IInputDevice<Evvofen.ObvoRa.Devices.TitanOne.T112C.T112CAuxInputChannel>
	, IHasAudioOutputs<Evvofen.ObvoRa.Devices.TitanOne.T112C.T112CChannel>
{
	private const int NetOutSelectorCount = 24;
	/// <summary>
	/// Value written to every NetOut selector by InitializeNetOutSelectorAsync; SourceBgmAudioAsync
	/// produces the same value when a destination has no channel (15 - 1).
	/// </summary>
	private const int NetOutDeadEnd = 14;
	private List<T112CChannel>? _channels;
	/// <summary>
	/// Guards the one-time channel creation in GetConnectionAsync and is separate from
	/// _isInitialized, which only InitializeAsync sets.
	/// </summary>
	private bool _initialized;
	private bool _netOutInitialized;
	private bool _isInitialized = false;

	public override Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes SystemTypeID { get; } = (Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes)4400;

	#region Constructor
	public T112C()
	{
		// The base aux inputs are copied with ToList before removal so the collection is not
		// changed while it is enumerated, then replaced by twelve T112C inputs numbered 1 to 12.
		foreach (var aux in inputs.OfType<IAuxInputChannel>().ToList())
		{
			inputs.Remove(aux);
		}
		inputs.Add(new T112CAuxInputChannel(this, 1));
		inputs.Add(new T112CAuxInputChannel(this, 2));
		inputs.Add(new T112CAuxInputChannel(this, 3));
		inputs.Add(new T112CAuxInputChannel(this, 4));
		inputs.Add(new T112CAuxInputChannel(this, 5));
		inputs.Add(new T112CAuxInputChannel(this, 6));
		inputs.Add(new T112CAuxInputChannel(this, 7));
		inputs.Add(new T112CAuxInputChannel(this, 8));
		inputs.Add(new T112CAuxInputChannel(this, 9));
		inputs.Add(new T112CAuxInputChannel(this, 10));
		inputs.Add(new T112CAuxInputChannel(this, 11));
		inputs.Add(new T112CAuxInputChannel(this, 12));
	}
	#endregion

	public override bool IsInitialized => _isInitialized;

	#region Subunit Implementation
	private readonly IList<ISubunit> _subUnits = [new GenericCobranetDevice(8, 4)];

	/// <summary>
	/// The getter re-adds a module if the list was emptied and returns null if the list holds no
	/// GenericCobranetDevice; the setter overwrites slot 0 whatever type is stored there.
	/// </summary>
	public GenericCobranetDevice? CobranetModule
	{
		get
		{
			if (_subUnits.Count == 0)
			{
				_subUnits.Add(new GenericCobranetDevice(8, 4));
			}
			return _subUnits.OfType<GenericCobranetDevice>().FirstOrDefault();
		}
		set
		{
			if (_subUnits.Count == 0)
			{
				_subUnits.Add(value);
				return;
			}
			_subUnits[0] = value;
		}
	}
	IList<ISubunit> IContainsSubunits.SubUnits => _subUnits;
	IEnumerable<GenericCobranetDevice> IContainsSubunits<GenericCobranetDevice>.SubUnits { get { yield return CobranetModule!; } }
	#endregion

	#region Channels
	IEnumerable<T112CAuxInputChannel> IInputDevice<T112CAuxInputChannel>.Inputs => inputs.OfType<T112CAuxInputChannel>();
	T112CAuxInputChannel? IInputDevice<T112CAuxInputChannel>.this[int inputNumber] => ((IInputDevice<T112CAuxInputChannel>)this).Inputs.FirstOrDefault(i => i.InputNumber == inputNumber);
	public IEnumerable<T112CChannel>? Channels
	{
		get => _channels;
		private set => _channels = value?.ToList();
	}

	/// <summary>
	/// Finds the channel by ChannelNumber and returns null when none matches.
	/// </summary>
	public T112CChannel? this[int channelNumber] => _channels.Find(c => c.ChannelNumber == channelNumber);
	#endregion

	/// <summary>
	/// Any exception is swallowed, which leaves IsInitialized false so a later call retries; once
	/// it succeeds, later calls skip the network fetch.
	/// </summary>
	public override async Task<bool> InitializeAsync()
	{
		try
		{
			if (!IsInitialized)
			{
				await GetCobranetNetworkAsync().ConfigureAwait(false);
			}
			_isInitialized = true;
		}
		catch
		{
			// ignored
		}
		return IsInitialized;
	}

	/// <summary>
	/// Initializes the NetOut selector to dead‑end every channel.
	/// </summary>
	public async Task InitializeNetOutSelectorAsync()
	{
		// Only do this once
		if (_netOutInitialized) return;
		// The flag is set before the loop so repeat calls do nothing, and it is cleared on failure
		// so the next call rewrites all 24 selectors.
		_netOutInitialized = true;
		try
		{
			for (var i = 1; i <= NetOutSelectorCount; i++)
			{
				await SetNetOutSelectorAsync(i, NetOutDeadEnd).ConfigureAwait(false);
			}
		}
		catch
		{
			_netOutInitialized = false;
		}
	}

	/// <summary>
	/// Parses a configuration response string and returns an instance of <see cref="T112C"/>.
	/// </summary>
	/// <param name="response">The JSON‑encoded configuration returned by the device.</param>
	/// <returns>A fully populated <see cref="T112C"/> instance.</returns>
	public static T112C Parse(string response)
	{
		// MACs are uppercased with colons removed, so "aa:bb" becomes "AABB"; a missing "mac",
		// "name" or "cobranetMac" key gives null, and ToString on it throws.
		var json = JObject.Parse(response);
		var frame = new T112C();
		var cobranetModule = frame.CobranetModule;
		if (cobranetModule != null)
		{
			cobranetModule.Mac = json["cobranetMac"]!.ToString().ToUpper().Replace(":", string.Empty);
		}

		frame.Mac = json["mac"]!.ToString().ToUpper().Replace(":", string.Empty);
		frame.Name = json["name"]!.ToString();
		return frame;
	}

	protected internal override async Task<TitanOneConnection?> GetConnectionAsync()
	{
		var connection = await base.GetConnectionAsync().ConfigureAwait(false);
		// The flag is set before the awaits so the channels are built once per instance; on
		// failure it is reset and logged so the next connection retries, and the connection is
		// returned either way.
		if (connection != null && !_initialized)
		{
			try
			{
				_initialized = true;
				var channels = new List<T112CChannel>
				{
					await T112CChannel.CreateAsync(this, 1).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 2).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 3).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 4).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 5).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 6).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 7).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 8).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 9).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 10).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 11).ConfigureAwait(false),
					await T112CChannel.CreateAsync(this, 12).ConfigureAwait(false),
				};
				Channels = channels;
			}
			catch (Exception ex)
			{
				_initialized = false;
				Logger.Exception(ex);
			}
		}
		return connection;
	}

	private async Task GetCobranetNetworkAsync()
	{
		var connection = await GetConnectionAsync().ConfigureAwait(false);
		var tmpList = _subUnits.ToList();
		// A null connection throws here, and InitializeAsync catches the exception.
		var settings = await connection!.GetAsync<Model.Network>("/network").ConfigureAwait(false);
		if (settings != null)
		{
			foreach (var sub in tmpList.OfType<GenericCobranetDevice>())
			{
				// Strips both dashes and colons before uppercasing, unlike Parse, which removes
				// only colons.
				sub.Mac = settings.CobranetMac?.ToUpper().Replace("-", string.Empty).Replace(":", string.Empty);
			}
		}
	}

	public class T112CAuxInputChannel : TitanOneAuxInputChannel
		, IBgmSourceChannel<CobranetAudioSource>
	{
		public T112CAuxInputChannel(T112C owner, int inputNumber) : base(owner, inputNumber)
		{
			Owner = owner;
		}

		protected T112C Owner { get; }
		public async Task SourceBgmAudioAsync(CobranetAudioSource destination)
		{
			await Owner.InitializeNetOutSelectorAsync().ConfigureAwait(false);
			// Writes to the NetOut selector numbered by this input; destination channel 3 gives
			// value 2, and a null channel gives 14.
			await Owner.SetNetOutSelectorAsync(InputNumber, (destination.Channel ?? 15) - 1).ConfigureAwait(false);
		}
	}

	public sealed class T112CChannel : TitanOneChannel
		, IBgmListenerChannel<CobranetAudioSource>
		, IBgmListenerChannel<IInputChannel>
		, IMonitorableChannel<CobranetAudioSource>
	{
		/// <summary>
		/// Private, so instances come only from CreateAsync, which also builds the EQ filters.
		/// </summary>
		private T112CChannel(T112C owner, int channelNumber) : base(owner, channelNumber)
		{
			Owner = owner;
		}
		public T112C Owner { get; }

		CobranetAudioSource IBgmListenerChannel<CobranetAudioSource>.BgmSource { get; set; } = default!;

		public async Task SetBgmSourceAsync(CobranetAudioSource source)
		{
			var isLastChannel = true;
			// Null bundle and channel default to 0 and are written back into the caller's object;
			// negative values are rejected before any device call.
			source.Bundle ??= 0;
			source.Channel ??= 0;
			if (source.Channel < 0 || source.Bundle < 0)
			{
				throw new ArgumentOutOfRangeException(nameof(source));
			}

			// The NetRouter selector is Channel + 8 and its value is Channel + 7; for example,
			// channel 2 sets selector 10 to 9.
			await Owner.SetRouteSelectorAsync("NetRouter", [source.Channel.Value + 8], [source.Channel.Value + 8 - 1]).ConfigureAwait(false);
			if (source.Bundle == 0)
			{
				// For bundle 0, the receiver's bundle is reset only when no channel holds a
				// nonzero bundle. This channel's previous source counts too. A nonzero bundle
				// always updates the receiver.
				isLastChannel = Owner.Channels.All(c => ((c as IBgmListenerChannel<CobranetAudioSource>)?.BgmSource.Bundle ?? 0) == 0);
			}

			if (isLastChannel)
			{
				// The eighth receiver (index 7) carries the BGM bundle; its sub-maps are always
				// reset to subchannels 9 to 16 afterwards.
				await Owner.CobranetModule!.Receivers.ElementAt(7).SetBundleAsync(source.Bundle.Value).ConfigureAwait(false);
			}

			await Owner.CobranetModule!.Receivers.ElementAt(7).SetAllSubMapsAsync([
				CobranetAudioReceivingChannel.SubChannel9,
				CobranetAudioReceivingChannel.SubChannel10,
				CobranetAudioReceivingChannel.SubChannel11,
				CobranetAudioReceivingChannel.SubChannel12,
				CobranetAudioReceivingChannel.SubChannel13,
				CobranetAudioReceivingChannel.SubChannel14,
				CobranetAudioReceivingChannel.SubChannel15,
				CobranetAudioReceivingChannel.SubChannel16
			]).ConfigureAwait(false);

			// Selects router value Channel + 19 for this channel; for example, channel 2 selects
			// 21.
			await Owner.SetRouteSelectorAsync("PriBGMRouter", [ChannelNumber], [source.Channel.Value + 8 + 12 - 1]).ConfigureAwait(false);
			var self = this as IBgmListenerChannel<CobranetAudioSource>;
			// Stored only after every device call succeeds, so a failed call leaves the previous
			// source in place.
			self.BgmSource = source;
		}

		Task<CobranetAudioSource> IBgmListenerChannel<CobranetAudioSource>.GetBgmSourceAsync()
		{
			return Task.FromResult(((IBgmListenerChannel<CobranetAudioSource>)this).BgmSource);
		}

		IInputChannel IBgmListenerChannel<IInputChannel>.BgmSource { get; set; } = default!;

		public async Task SetBgmSourceAsync(IInputChannel source)
		{
			// Selects the input's zero-based index; a null source selects input 1 (value 0) and is
			// still stored as null.
			await Owner.SetRouteSelectorAsync("PriBGMRouter", [ChannelNumber], [(source?.InputNumber ?? 1) - 1]).ConfigureAwait(false);
			var self = this as IBgmListenerChannel<IInputChannel>;
			self.BgmSource = source;
		}

		Task<IInputChannel> IBgmListenerChannel<IInputChannel>.GetBgmSourceAsync()
		{
			return Task.FromResult(((IBgmListenerChannel<IInputChannel>)this).BgmSource);
		}

		public static async Task<T112CChannel> CreateAsync(T112C owner, int channelNumber)
		{
			var channel = new T112CChannel(owner, channelNumber);

			{ // Initialize Parametric EQ
				var soundmaskBands = new List<IParametricEQFilter>();
				// Builds 20 soundmask filters in order: number 99, then 1 to 18, then 98. Each is
				// created and awaited in sequence.
				soundmaskBands.Add(await T112EqFilter.CreateAsync(channel, 99, true).ConfigureAwait(false));
				for (var i = 1; i <= 18; i++)
				{
					soundmaskBands.Add(await T112EqFilter.CreateAsync(channel, i, true).ConfigureAwait(false));
				}
				soundmaskBands.Add(await T112EqFilter.CreateAsync(channel, 98, true).ConfigureAwait(false));
				channel.SoundmaskBands = soundmaskBands;
			}
			{ // Initialize GEQ
				var eqBands = new List<IEQCurveBand>();
				// The graphic EQ uses nine bands numbered 1 to 9, created without the soundmask
				// flag.
				for (var i = 1; i <= 9; i++)
				{
					eqBands.Add(await T112EqFilter.CreateAsync(channel, i, false).ConfigureAwait(false));
				}
				channel.EQBands = eqBands;
			}

			return channel;
		}


		public async Task SourceMonitorAudioAsync(CobranetAudioSource destination)
		{
			// A null channel defaults to 1 and is written back into the caller's destination.
			destination.Channel ??= 1;
			// The second transmitter (index 1) sends the bundle; sub-map 1 carries subchannel 9
			// and sub-maps 2 to 8 are set to silence.
			await Owner.CobranetModule!.Transmitters.ElementAt(1).SetBundleAsync(destination.Bundle ?? 0).ConfigureAwait(false);
			await Owner.CobranetModule!.Transmitters.ElementAt(1).SetSubMapAsync(1, CobranetAudioTransmittingChannel.SubChannel9).ConfigureAwait(false);
			for (var i = 1; i < 8; i++)
			{
				await Owner.CobranetModule!.Transmitters.ElementAt(1).SetSubMapAsync(i + 1, CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
			}

			await Owner.SetMonSelectorAsync(1, 0).ConfigureAwait(false);

			var outputChannelSources = new List<int> { 1, 2, 3, 4, 5, 6, 7, -1, 8, 9, 10, 11, 12, 13, 14, 15, -1 };
			// Indexes the table from position 8, so channel 1 reads 8 and sets NetOut selector 13
			// to 7, and channel 2 reads 9 and sets it to 8. A channel above 9 indexes past the
			// table and throws ArgumentOutOfRangeException.
			var srcIndex = outputChannelSources[8 + destination.Channel.Value - 1];

			// Offset input selection by 1
			await Owner.SetNetOutSelectorAsync(13, srcIndex - 1).ConfigureAwait(false);
		}
	}
}
