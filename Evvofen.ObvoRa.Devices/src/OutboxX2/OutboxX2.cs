/*
 * Describes the Outbox X2 to the rest of the library in two layers. OutboxX2Mib loads one DSP
 * description XML per process and exposes SNMP-backed properties, each addressed by a DSP block
 * path plus two further strings: per-channel gain, ten-band EQ lists, background-music ducker
 * depth, eight transmitter meters and a 9x10 mixer. OutboxX2 is a Cobranet device typed on that
 * MIB. It builds four receivers and four transmitters, creates its two output channels on first
 * use, and confirms the device type by comparing manufacturer and product IDs read through the
 * MIB.
 */
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.OutboxX2
{
    public class OutboxX2Mib : CobranetDspMib
    {
        /// <summary>
        /// Static, so every OutboxX2Mib instance shares one parsed XML tree. If loading fails in
        /// the static constructor, the runtime raises TypeInitializationException and the type
        /// cannot be used for the rest of the process.
        /// </summary>
        private static readonly XElement DspXml;

        /// <summary>
        /// Field initializers run before the base constructor, so the mixer exists before the DSP
        /// XML is handed to the base. It has no Path or Mib until the constructor body assigns
        /// them.
        /// </summary>
        public NxMMixer Mixer { get; } = new NxMMixer(9, 10);

        static OutboxX2Mib()
        {
            // The file is read from a Resources folder under the directory taken from the
            // executing assembly's CodeBase. Moving or renaming that file breaks construction of
            // every instance.
            DspXml = XElement.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase) + @"\Resources\EVVOFEN_OutBoxX2.xml");
        }

        /// <summary>
        /// Each instance passes the same shared XElement to the base constructor.
        /// </summary>
        public OutboxX2Mib() : base(DspXml)
        {
            // These two assignments attach the mixer to its DSP block and to this MIB. They run
            // after the base constructor has received the XML.
            Mixer.Path = "9x10 Mixer";
            Mixer.Mib = this;
        }

        #region GAIN

        /// <summary>
        /// Yields channel 1 first, so index 0 is channel 1. Each enumeration reads the properties
        /// again, and each read calls InstantiateProperty.
        /// </summary>
        public IEnumerable<SnmpProperty<Gain>> ChannelGains
        {
            get
            {
                yield return Channel1Gain;
                yield return Channel2Gain;
            }
        }

        /// <summary>
        /// The first string names the gain block inside the channel's output processing. The other
        /// two strings are passed through unchanged. The getter is private and is reached only
        /// through ChannelGains.
        /// </summary>
        SnmpProperty<Gain> Channel1Gain => InstantiateProperty<Gain>("CH1 Output Processing/Gain", "gain", "g");
        SnmpProperty<Gain> Channel2Gain => InstantiateProperty<Gain>("CH2 Output Processing/Gain", "gain", "g");
        #endregion

        #region EQ

        /// <summary>
        /// Yields one inner sequence per channel, channel 1 first. Each inner sequence holds that
        /// channel's EQ bands.
        /// </summary>
        public IEnumerable<IEnumerable<IEQCurveBand>> EQs
        {
            get
            {
                yield return Channel1EQ;
                yield return Channel2EQ;
            }
        }

        /// <summary>
        /// Yields ten bands in a fixed order: parametric 1 to 8 at positions 0 to 7, then high-pass
        /// at 8 and low-pass at 9. Callers that index bands by position depend on this order.
        /// </summary>
        private IEnumerable<IEQCurveBand> Channel1EQ
        {
            get
            {
                yield return Channel1Parametric1Filter;
                yield return Channel1Parametric2Filter;
                yield return Channel1Parametric3Filter;
                yield return Channel1Parametric4Filter;
                yield return Channel1Parametric5Filter;
                yield return Channel1Parametric6Filter;
                yield return Channel1Parametric7Filter;
                yield return Channel1Parametric8Filter;
                yield return Channel1HighPassFilter;
                yield return Channel1LowPassFilter;
            }
        }

        /// <summary>
        /// Yields the same layout as Channel1EQ, built from the CH2 block paths.
        /// </summary>
        private IEnumerable<IEQCurveBand> Channel2EQ
        {
            get
            {
                yield return Channel2Parametric1Filter;
                yield return Channel2Parametric2Filter;
                yield return Channel2Parametric3Filter;
                yield return Channel2Parametric4Filter;
                yield return Channel2Parametric5Filter;
                yield return Channel2Parametric6Filter;
                yield return Channel2Parametric7Filter;
                yield return Channel2Parametric8Filter;
                yield return Channel2HighPassFilter;
                yield return Channel2LowPassFilter;
            }
        }
        #endregion

        #region BGM DUCKER

        /// <summary>
        /// Yields the ducker depth for BGM 1, then BGM 2, as FixedPoint8X23 values.
        /// </summary>
        public IEnumerable<SnmpProperty<FixedPoint8X23>> ChannelBgmDuckLevels
        {
            get
            {
                yield return Channel1BgmDuckLevel;
                yield return Channel2BgmDuckLevel;
            }
        }

        /// <summary>
        /// Public, unlike the gain properties, so a single ducker can also be reached directly.
        /// Both read the same field and differ only in the block path.
        /// </summary>
        public SnmpProperty<FixedPoint8X23> Channel1BgmDuckLevel => InstantiateProperty<FixedPoint8X23>("BGM 1 Ducker/Ducker", "dynamic_ducker", "dsp_depth");
        public SnmpProperty<FixedPoint8X23> Channel2BgmDuckLevel => InstantiateProperty<FixedPoint8X23>("BGM 2 Ducker/Ducker", "dynamic_ducker", "dsp_depth");

        #endregion

        #region METERS
        /// <summary>
        /// Yields eight read-only meters, transmitter 1 first. All eight come from the same "CN Out
        /// Meters" block.
        /// </summary>
        public IEnumerable<ReadOnlySnmpProperty<MeterLevel>> TransmitterMeters
        {
            get
            {
                yield return Transmitter1Meter;
                yield return Transmitter2Meter;
                yield return Transmitter3Meter;
                yield return Transmitter4Meter;
                yield return Transmitter5Meter;
                yield return Transmitter6Meter;
                yield return Transmitter7Meter;
                yield return Transmitter8Meter;
            }
        }

        /// <summary>
        /// The meters differ only in the last string, which runs from "ms_1" to "ms_8". A new
        /// read-only property object is requested on every access.
        /// </summary>
        public ReadOnlySnmpProperty<MeterLevel> Transmitter1Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_1");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter2Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_2");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter3Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_3");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter4Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_4");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter5Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_5");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter6Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_6");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter7Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_7");
        public ReadOnlySnmpProperty<MeterLevel> Transmitter8Meter => InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_8");

        #endregion

        #region DSP Filters

        #region CHANNEL 1

        /// <summary>
        /// The filter objects are private and are reached only through Channel1EQ and Channel2EQ.
        /// The type string differs between high-pass, low-pass and parametric blocks.
        /// </summary>
        HighPassEQFilter Channel1HighPassFilter => InstantiateDspObject<HighPassEQFilter>("CH1 Output Processing/High Pass", "filter_highpass_transposed_direct_II");
        LowPassEQFilter Channel1LowPassFilter => InstantiateDspObject<LowPassEQFilter>("CH1 Output Processing/Low Pass", "filter_lowpass_transposed_direct_II");
        ParametricEQFilter Channel1Parametric1Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 1", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric2Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 2", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric3Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 3", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric4Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 4", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric5Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 5", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric6Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 6", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric7Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 7", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel1Parametric8Filter => InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 8", "equalizer_parametric_transposed_direct_II");
        #endregion

        #region CHANNEL 2

        /// <summary>
        /// Mirrors the channel 1 filters, with block paths under "CH2 Output Processing".
        /// </summary>
        HighPassEQFilter Channel2HighPassFilter => InstantiateDspObject<HighPassEQFilter>("CH2 Output Processing/High Pass", "filter_highpass_transposed_direct_II");
        LowPassEQFilter Channel2LowPassFilter => InstantiateDspObject<LowPassEQFilter>("CH2 Output Processing/Low Pass", "filter_lowpass_transposed_direct_II");
        ParametricEQFilter Channel2Parametric1Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 1", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric2Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 2", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric3Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 3", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric4Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 4", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric5Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 5", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric6Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 6", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric7Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 7", "equalizer_parametric_transposed_direct_II");
        ParametricEQFilter Channel2Parametric8Filter => InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 8", "equalizer_parametric_transposed_direct_II");
         #endregion

        #endregion
    }

	/// <summary>
	/// Represents a BiAmp Outbox X2 amplifier.
	/// </summary>
	public class OutboxX2 :CobranetDevice<OutboxX2Mib>, IHasAudioOutputs<OutboxChannel>, IHasOutputs<OutboxChannel>
	{
		#region Constants

		/// <summary>
		/// VerifyDeviceTypeAsync compares this value with the ID read from the device. NA1542 uses
		/// the same manufacturer ID, so ProductID is the value that tells the two apart: 10 here,
		/// 16 there.
		/// </summary>
		public const int ManufacturerID = 22;
		public const int ProductID = 10;

		private const int NumberOfChannels = 2;

		/// <summary>
		/// Holds the two output channels and also serves as the lock object in Channels. It stays
		/// empty until Channels is first read.
		/// </summary>
		private readonly List<OutboxChannel> channels = new List<OutboxChannel>(NumberOfChannels);

		#endregion Constants

		#region Properties

		/// <summary>
		/// Gets the Cobranet module version installed in the amplifier.
		/// </summary>
		/// <value>
		/// <c>CM2</c>.
		/// </value>
		public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

		#endregion Properties

		#region Public Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="OutboxX2"/> class.
		/// </summary>
		public OutboxX2()
		{
			// Receivers are numbered 1 to 4 (i + 1), not from zero. The inherited field is
			// assigned only after the list is complete.
			List<SnmpCobranetReceiver> receivers = new List<SnmpCobranetReceiver>();
			for (int i = 0; i < 4; i++)
			{
				receivers.Add(new SnmpCobranetReceiver(this, i + 1));
			}
			this.receivers = receivers;
			// Transmitters are built the same way: four of them, numbered 1 to 4.
			List<SnmpCobranetTransmitter> transmitters = new List<SnmpCobranetTransmitter>();
			for (int i = 0; i < 4; i++)
			{
				transmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
			}
			this.transmitters = transmitters;
		}

		/// <summary>
		/// Returns the current Version as an already completed task, without querying the device.
		/// </summary>
		public override Task<DeviceVersion> GetVersionAsync()
		{
			return Task.FromResult(Version);
		}

		#endregion Public Methods

		/// <summary>
		/// Gets a collection of IAudioOutputs in this Device
		/// </summary>
		public IEnumerable<OutboxChannel> Channels
		{
			get
			{
				// The lock stops two threads reading Channels for the first time from both adding
				// channels and leaving four entries.
				lock (channels)
				{
					// The check runs only on an empty list, so channels are created once per
					// device.
					if (channels.Count == 0)
					{
						channels.Add(new OutboxChannel(this, ChannelName.Channel1));
						channels.Add(new OutboxChannel(this, ChannelName.Channel2));
					}
					// Returns the list itself, not a copy, and callers enumerate it after the lock
					// has been released.
					return channels;
				}
			}
		}

        /// <summary>
        /// channelNumber is one-based: 1 maps to index 0 (Channel1) and 2 to index 1. A value of 0
        /// or 3 makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public OutboxChannel this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

        /// <summary>
        /// Verify the Manufacturer ID and Product ID for the amplifier.
        /// </summary>
        /// <returns><c>true</c> if the manufacturer and product is OutboxX2.</returns>
        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            // Both IDs are read before the comparison, so an SNMP failure in either read surfaces
            // as an exception, not as false. For example, IDs 22 and 10 give true, while 22 and 16
            // give false.
            Integer32 mfgid = await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            int productid = (int)await Mib.ProductID.GetAsync().ConfigureAwait(false);
            return (int)mfgid == ManufacturerID &&
            productid == ProductID;
        }

		/// <summary>
		/// The values start at 1, matching the one-based indexer and the order in which Channels
		/// creates the channels.
		/// </summary>
		public enum ChannelName
		{
			Channel1 = 1,
			Channel2 = 2,
		}
	}
}
