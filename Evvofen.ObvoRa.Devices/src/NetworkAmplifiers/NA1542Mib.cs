/*
 * Describes one amplifier model's DSP for SNMP access. A shared XML description is loaded once and
 * passed to the base class. Each property then asks the base class for a typed handle, using a
 * block path, an object type and usually a field name. Per-channel gain and ducking depth, eight
 * transmitter meters and two ten-band EQ chains are exposed singly and as ordered sequences, so
 * callers can loop over channels by position. Apart from Mixer, the getters keep no state and call
 * the base-class factory methods on every read.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{

    public class NA1542Mib : CobranetDspMib
    {
        /// <summary>
        /// One parsed DSP description shared by every instance; it is read from disk only once per
        /// process.
        /// </summary>
        private static readonly XElement dspXml;

        /// <summary>
        /// Runs once, before the first instance is built; if the file is missing or malformed, the
        /// exception surfaces as a TypeInitializationException and no instance of this type can be
        /// created for the rest of the process.
        /// </summary>
        static NA1542Mib()
        {
            // The XML resource is looked up in a Resources folder beside the executing assembly,
            // under a fixed file name.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase) + @"\Resources\EVVOFEN_NA1542.xml";
            dspXml = XElement.Load(path);
        }

        /// <summary>
        /// Field initializers run before the base constructor, so the mixer already exists when the
        /// constructor body links it to this instance.
        /// </summary>
        public NxMMixer Mixer { get; } = new NxMMixer(9, 10);

        /// <summary>
        /// The static XML goes to the base class, which resolves every block path used by the
        /// properties below.
        /// </summary>
        public NA1542Mib()
            : base(dspXml)
        {
            // Binds the mixer to the "Main Mixer" block and to this object, so the mixer's own
            // property access goes through this instance.
            Mixer.Path = "Main Mixer";
            Mixer.Mib = this;
        }

        /// <summary>
        /// Ordered by channel: element 0 is channel 1 and element 1 is channel 2; the iterator is
        /// lazy, so each enumeration reads the properties again.
        /// </summary>
        public IEnumerable<SnmpProperty<Gain>> ChannelGains
        {
            get
            {
                yield return Channel1Gain;
                yield return Channel2Gain;
            }
        }

        public SnmpProperty<Gain> Channel1Gain
        {
            // Both channels use the same object type and field name, and only the block path
            // selects the channel.
            get { return InstantiateProperty<Gain>("CH1 Output Processing/Gain", "gain", "g"); }
        }

        public SnmpProperty<Gain> Channel2Gain
        {
            get { return InstantiateProperty<Gain>("CH2 Output Processing/Gain", "gain", "g"); }
        }

        /// <summary>
        /// Same channel ordering as ChannelGains; each element is the dsp_depth field of one
        /// background-music ducker block.
        /// </summary>
        public IEnumerable<SnmpProperty<FixedPoint8X23>> ChannelBgmDuckLevels
        {
            get
            {
                yield return Channel1BgmDuckLevel;
                yield return Channel2BgmDuckLevel;
            }
        }

        public SnmpProperty<FixedPoint8X23> Channel1BgmDuckLevel
        {
            get { return InstantiateProperty<FixedPoint8X23>("BGM 1 Ducker/Ducker", "dynamic_ducker", "dsp_depth"); }
        }

        public SnmpProperty<FixedPoint8X23> Channel2BgmDuckLevel
        {
            get { return InstantiateProperty<FixedPoint8X23>("BGM 2 Ducker/Ducker", "dynamic_ducker", "dsp_depth"); }
        }

        /// <summary>
        /// Eight meters in transmitter order that share one block and object type; element n reads
        /// field ms_(n+1), so element 0 reads ms_1 and element 7 reads ms_8.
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

        public ReadOnlySnmpProperty<MeterLevel> Transmitter1Meter
        {
            // Only the trailing field name differs between the eight meter properties, so adding a
            // meter means a new ms_ index here and a new yield in TransmitterMeters.
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_1"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter2Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_2"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter3Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_3"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter4Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_4"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter5Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_5"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter6Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_6"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter7Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_7"); }
        }

        public ReadOnlySnmpProperty<MeterLevel> Transmitter8Meter
        {
            get { return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_8"); }
        }

        // Remember, EQCurve bands should be treated as immutable, so we allow access to the actual object.
        public IEnumerable<IEnumerable<IEQCurveBand>> EQs
        {
            // Channel 1's chain comes first, then channel 2's; each inner sequence is itself lazy
            // and is rebuilt on every enumeration.
            get
            {
                yield return Channel1EQ;
                yield return Channel2EQ;
            }
        }

        /// <summary>
        /// Ten bands in fixed order: parametric 1 to 8, then high-pass, then low-pass; a band's
        /// position identifies it, so reordering these lines changes which filter callers find at
        /// each index.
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
        /// Mirrors Channel1EQ band for band and differs only in the CH2 block paths.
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

        #region Channel 1

        /// <summary>
        /// The generic argument picks the wrapper class returned, and the second argument names the
        /// DSP object type inside the block.
        /// </summary>
        private HighPassEQFilter Channel1HighPassFilter
        {
            get { return InstantiateDspObject<HighPassEQFilter>("CH1 Output Processing/High Pass", "filter_highpass_transposed_direct_II"); }
        }

        private LowPassEQFilter Channel1LowPassFilter
        {
            get { return InstantiateDspObject<LowPassEQFilter>("CH1 Output Processing/Low Pass", "filter_lowpass_transposed_direct_II"); }
        }

        /// <summary>
        /// The eight parametric bands share one object type and differ only in the number in the
        /// block path.
        /// </summary>
        private ParametricEQFilter Channel1Parametric1Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 1", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric2Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 2", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric3Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 3", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric4Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 4", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric5Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 5", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric6Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 6", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric7Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 7", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel1Parametric8Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric 8", "equalizer_parametric_transposed_direct_II"); }
        }

        #endregion

        #region Channel 2

        /// <summary>
        /// Same layout as channel 1, with CH2 block paths.
        /// </summary>
        private HighPassEQFilter Channel2HighPassFilter
        {
            get { return InstantiateDspObject<HighPassEQFilter>("CH2 Output Processing/High Pass", "filter_highpass_transposed_direct_II"); }
        }

        private LowPassEQFilter Channel2LowPassFilter
        {
            get { return InstantiateDspObject<LowPassEQFilter>("CH2 Output Processing/Low Pass", "filter_lowpass_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric1Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 1", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric2Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 2", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric3Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 3", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric4Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 4", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric5Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 5", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric6Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 6", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric7Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 7", "equalizer_parametric_transposed_direct_II"); }
        }

        private ParametricEQFilter Channel2Parametric8Filter
        {
            get { return InstantiateDspObject<ParametricEQFilter>("CH2 Output Processing/Parametric 8", "equalizer_parametric_transposed_direct_II"); }
        }

        #endregion
    }
}
