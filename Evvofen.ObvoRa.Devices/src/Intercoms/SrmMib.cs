/*
 * Maps the SRM unit's gain stages, receiver duckers and two eleven-band EQ chains onto named
 * blocks in a device description that is read from disk once and passed to the CobranetDspMib
 * base. Each gain and ducker property calls InstantiateProperty with a block path and two fixed
 * strings. Each filter property calls InstantiateDspObject with a path and a filter kind string.
 * MicGains, AuxGains, MasterEQ and DirectOutEQ are iterators over those getters, so their index
 * order is what callers rely on to match entries to inputs and bands. The class declares no
 * instance fields, and every lookup goes through the base.
 */
namespace Evvofen.ObvoRa.Devices.Intercoms
{
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Xml.Linq;

    using Evvofen.ObvoRa.Devices.Configuration;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
    using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
    using Evvofen.ObvoRa.Devices.Configuration.SNMP;
    using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

    #region Public Classes

    /// <summary>
    /// Binds the DSP objects and SNMP values of the SRM unit to the block paths in its bundled
    /// device description. Every path string must match that file exactly, including the run of
    /// spaces in the 30W Amp EQ block name; a path that differs finds nothing.
    /// </summary>
    public class SrmMib : CobranetDspMib
    {
        #region Static Fields

        /// <summary>
        /// Loaded once per process and shared by every instance, so all SrmMib objects read the
        /// same description.
        /// </summary>
        private static readonly XElement DspXml;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs on first use of the type. If the description file is missing or malformed, the load
        /// throws and the type cannot be initialised for the rest of the process, so every later
        /// construction fails too.
        /// </summary>
        static SrmMib()
        {
            // CodeBase is a URI, not a plain path, and the file is looked up under a Resources
            // folder next to the executing assembly. Shadow-copying or moving the assembly without
            // that folder breaks the load.
            DspXml =
                XElement.Load(
                              Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)
                              + "\\Resources\\EVVOFEN_9611SRM.xml");
        }

        /// <summary>
        /// Hands the shared description to the base class, which resolves the paths used by the
        /// properties below.
        /// </summary>
        public SrmMib()
            : base(DspXml)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each getter builds a new property object on every read rather than caching one, so
        /// callers should not expect repeated reads to return the same instance.
        /// </summary>
        public SnmpProperty<Gain> CobranetReceiver1Gain
        {
            // Receiver gains 1 to 4 differ only in the RX number inside the path. Srm numbers its
            // receivers n + 1 for n from 0 to 3, so the receiver created at n = 0 pairs with CN
            // RX1 here.
            get
            {
                // The "gain" and "g" arguments are the same for every gain stage in this class, so
                // the path alone picks the stage. Because it is a plain string, a typo in it
                // compiles without complaint.
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/CN RX1 Audio Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Same pattern as receiver 1, with the path pointing at CN RX2; Srm's receiver created at
        /// n = 1 pairs with it.
        /// </summary>
        public SnmpProperty<Gain> CobranetReceiver2Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/CN RX2 Audio Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Pairs with the receiver Srm creates at n = 2.
        /// </summary>
        public SnmpProperty<Gain> CobranetReceiver3Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/CN RX3 Audio Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// The last of the four receiver gains, matching the four receivers Srm builds. A fifth
        /// receiver would have no gain stage to bind to here.
        /// </summary>
        public SnmpProperty<Gain> CobranetReceiver4Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/CN RX4 Audio Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// DirectOutputGain, HandsetOutputGain and OverallGain all sit in the Output Processing
        /// Block. Only the final path segment tells the three apart.
        /// </summary>
        public SnmpProperty<Gain> DirectOutputGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Output Processing Block/Direct Output Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Handset and direct outputs each have their own gain stage, separate from the 30W Amp
        /// stage that OverallGain reads.
        /// </summary>
        public SnmpProperty<Gain> HandsetOutputGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Output Processing Block/Handset Output Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// OverallGain reads the 30W Amp Gain stage. Renaming the property leaves the binding
        /// unchanged, while editing the path changes which block it reads.
        /// </summary>
        public SnmpProperty<Gain> OverallGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Output Processing Block/30W Amp Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// The intercom mic is the only input whose gain lives under the Intercom/Handset Mic
        /// Processing Block, two levels deep, rather than under the Input Processing Block. It is
        /// not part of MicGains.
        /// </summary>
        public SnmpProperty<Gain> IntercomMicGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Intercom/Handset Mic Processing Block/Intercom Mic Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Yields A then B, and that order matches the MicA and MicB inputs. Because the sequence
        /// is lazy, every enumeration creates fresh property objects.
        /// </summary>
        public IEnumerable<SnmpProperty<Gain>> MicGains
        {
            // MicGains has two entries, while Srm.MicInputs has three with the intercom first.
            // Index 0 here therefore lines up with MicA, the second Srm mic input, and not with
            // the intercom.
            get
            {
                // MicAGain reads IR Mic 1 and MicBGain reads IR Mic 2. The A-to-1 and B-to-2
                // mapping lives only in the paths of those two getters.
                yield return this.MicAGain;
                yield return this.MicBGain;
            }
        }

        /// <summary>
        /// Bound to IR Mic 1, the first mic stage in the Input Processing Block.
        /// </summary>
        public SnmpProperty<Gain> MicAGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/IR Mic 1 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Bound to IR Mic 2. Swapping its path with MicAGain's would swap which physical mic each
        /// Srm input controls.
        /// </summary>
        public SnmpProperty<Gain> MicBGain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/IR Mic 2 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Yields Aux 1 to Aux 4 in order, so position 0 is Aux 1.
        /// </summary>
        public IEnumerable<SnmpProperty<Gain>> AuxGains
        {
            // Srm builds Aux1 to Aux4 in this same order, so AuxGains.ElementAt(2) pairs with Aux3
            // and resolves to Input Processing Block/Aux 3 Gain. ElementAt walks the iterator, so
            // reaching that entry runs the Aux1, Aux2 and Aux3 getters and builds three property
            // objects.
            get
            {
                yield return this.Aux1Gain;
                yield return this.Aux2Gain;
                yield return this.Aux3Gain;
                yield return this.Aux4Gain;
            }
        }

        /// <summary>
        /// Aux gain paths take the aux number with a space before it, "Aux 1", unlike the receiver
        /// paths, which write "RX1" with no space.
        /// </summary>
        public SnmpProperty<Gain> Aux1Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/Aux 1 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        public SnmpProperty<Gain> Aux2Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/Aux 2 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        public SnmpProperty<Gain> Aux3Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/Aux 3 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// Last of the four aux stages. Adding a fifth aux input in Srm needs a matching getter
        /// here and a yield in AuxGains to keep positions aligned.
        /// </summary>
        public SnmpProperty<Gain> Aux4Gain
        {
            get
            {
                return
                    this.InstantiateProperty<Gain>(
                                                   "Input Processing Block/Aux 4 Gain",
                                                   "gain",
                                                   "g");
            }
        }

        /// <summary>
        /// The ducking depth is read as an 8.23 fixed-point value from the dynamic ducker's depth
        /// field. This is internal, so only this assembly can reach it.
        /// </summary>
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver1DuckLevel => this.InstantiateProperty<FixedPoint8X23>("Input Processing Block/CN RX1 Ducker/Ducker", "dynamic_ducker", "dsp_depth");

        /// <summary>
        /// The ducker path repeats Ducker as both the block and the object inside it, and both
        /// segments are needed. The depth is typed FixedPoint8X23, not Gain, so it cannot be
        /// assigned where a receiver gain is expected.
        /// </summary>
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver2DuckLevel => this.InstantiateProperty<FixedPoint8X23>("Input Processing Block/CN RX2 Ducker/Ducker", "dynamic_ducker", "dsp_depth");

        /// <summary>
        /// Same shape as the other duckers, pointing at CN RX3. Receiver number, gain path and
        /// ducker path all share the RX index.
        /// </summary>
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver3DuckLevel => this.InstantiateProperty<FixedPoint8X23>("Input Processing Block/CN RX3 Ducker/Ducker", "dynamic_ducker", "dsp_depth");

        /// <summary>
        /// The fourth ducker completes one ducker per receiver. Like the others, it is reachable
        /// only from inside this assembly.
        /// </summary>
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver4DuckLevel => this.InstantiateProperty<FixedPoint8X23>("Input Processing Block/CN RX4 Ducker/Ducker", "dynamic_ducker", "dsp_depth");

        /// <summary>
        /// Eleven bands in this order: parametric 1 to 8, then the high pass, then the low pass,
        /// then parametric 9. Reordering the sequence changes which band each index refers to.
        /// </summary>
        public IEnumerable<IEQCurveBand> MasterEQ
        {
            // A full enumeration calls eleven getters and so builds eleven filter objects.
            // ElementAt(10) also runs all eleven, because the iterator offers no indexer, and
            // returns parametric 9 rather than the low pass at index 9.
            get
            {
                yield return this.Parametric1Filter;
                yield return this.Parametric2Filter;
                yield return this.Parametric3Filter;
                yield return this.Parametric4Filter;
                yield return this.Parametric5Filter;
                yield return this.Parametric6Filter;
                yield return this.Parametric7Filter;
                yield return this.Parametric8Filter;
                // The high pass and low pass sit at indices 8 and 9, between parametric 8 and
                // parametric 9. Past index 7, a band's index is therefore no longer its parametric
                // number minus one.
                yield return this.HighPassFilter;
                yield return this.LowPassFilter;
                yield return this.Parametric9Filter;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Private, so MasterEQ is the only way callers reach this filter.
        /// </summary>
        private HighPassEQFilter HighPassFilter
        {
            // Each filter class here is always passed the same second string. The high pass, low
            // pass and parametric filters each have their own.
            get
            {
                // The block name contains several spaces between "Amp" and "9"; they must stay so
                // the path matches the description.
                return
                    this.InstantiateDspObject<HighPassEQFilter>(
                                                                "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp High Pass",
                                                                "filter_highpass_transposed_direct_II");
            }
        }

        /// <summary>
        /// Shares the 30W Amp EQ block path prefix, with its run of spaces, and differs only in the
        /// last segment and the low pass kind string.
        /// </summary>
        private LowPassEQFilter LowPassFilter
        {
            get
            {
                return
                    this.InstantiateDspObject<LowPassEQFilter>(
                                                               "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Low Pass",
                                                               "filter_lowpass_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 1 to 9 share one ParametricEQFilter type and one kind string. Only the
        /// trailing number in the path tells them apart.
        /// </summary>
        private ParametricEQFilter Parametric1Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 1",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter Parametric2Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 2",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter Parametric3Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 3",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter Parametric4Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 4",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 5 sits at index 4 of MasterEQ, one below its number, as parametrics 1 to 8
        /// all do.
        /// </summary>
        private ParametricEQFilter Parametric5Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 5",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter Parametric6Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 6",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter Parametric7Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 7",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 8 is at index 7, the last position where index equals parametric number minus
        /// one.
        /// </summary>
        private ParametricEQFilter Parametric8Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 8",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 9 comes last in MasterEQ at index 10, after both pass filters, although its
        /// number follows parametric 8.
        /// </summary>
        private ParametricEQFilter Parametric9Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/30W Amp       9 Band Parametric EQ Block/30W Amp Parametric 9",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Uses the same band order as MasterEQ, eight parametrics then the high pass and low pass,
        /// then DirectOutParametric9Filter. Code that indexes either chain can rely on the same
        /// layout.
        /// </summary>
        public IEnumerable<IEQCurveBand> DirectOutEQ
        {
            // The Direct Output block name uses single spaces, unlike the 30W Amp block. Paths for
            // one chain therefore cannot be built by swapping the prefix of the other.
            get
            {
                // Indices 0 to 7 hold parametrics 1 to 8, as in MasterEQ, so a band at index i
                // names the same kind of filter in both chains.
                yield return DirectOutParametric1Filter;
                yield return DirectOutParametric2Filter;
                yield return DirectOutParametric3Filter;
                yield return DirectOutParametric4Filter;
                yield return DirectOutParametric5Filter;
                yield return DirectOutParametric6Filter;
                yield return DirectOutParametric7Filter;
                yield return DirectOutParametric8Filter;
                // The high pass is at index 8 and the low pass at index 9, matching MasterEQ. A
                // full enumeration again builds eleven new filter objects.
                yield return DirectOutHighPassFilter;
                yield return DirectOutLowPassFilter;
                yield return DirectOutParametric9Filter;
            }
        }

        /// <summary>
        /// Like the 30W Amp filters, each direct-out filter is private and reached only through
        /// DirectOutEQ.
        /// </summary>
        private HighPassEQFilter DirectOutHighPassFilter
        {
            get
            {
                return
                    this.InstantiateDspObject<HighPassEQFilter>(
                                                                "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output High Pass",
                                                                "filter_highpass_transposed_direct_II");
            }
        }

        /// <summary>
        /// Pairs with the low pass kind string, the same one LowPassFilter uses. Only the block
        /// path separates the two output chains.
        /// </summary>
        private LowPassEQFilter DirectOutLowPassFilter
        {
            get
            {
                return
                    this.InstantiateDspObject<LowPassEQFilter>(
                                                               "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Low Pass",
                                                               "filter_lowpass_transposed_direct_II");
            }
        }

        /// <summary>
        /// Direct Output parametric paths follow the same numbering as the 30W Amp ones, so
        /// parametric n of either chain lives at the same index.
        /// </summary>
        private ParametricEQFilter DirectOutParametric1Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 1",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter DirectOutParametric2Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 2",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter DirectOutParametric3Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 3",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter DirectOutParametric4Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 4",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 5 of the direct output, index 4 in DirectOutEQ.
        /// </summary>
        private ParametricEQFilter DirectOutParametric5Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 5",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter DirectOutParametric6Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 6",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        private ParametricEQFilter DirectOutParametric7Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 7",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Parametric 8 of the direct output, at index 7, just before the two pass filters.
        /// </summary>
        private ParametricEQFilter DirectOutParametric8Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 8",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        /// <summary>
        /// Yielded last, at index 10 of DirectOutEQ. Adding a band to either chain means updating
        /// both iterators to keep the shared layout.
        /// </summary>
        private ParametricEQFilter DirectOutParametric9Filter
        {
            get
            {
                return
                    this.InstantiateDspObject<ParametricEQFilter>(
                                                                  "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 9",
                                                                  "equalizer_parametric_transposed_direct_II");
            }
        }

        #endregion
    }

    #endregion
}
