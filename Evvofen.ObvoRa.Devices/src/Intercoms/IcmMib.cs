/*
 * Describes the intercom's DSP parameters as named properties built from one XML description that
 * every instance shares. The static constructor loads that file once, before the type is first
 * used, from a Resources folder beside the executing assembly, and each instance constructor hands
 * it to CobranetDspMib. Every property has an expression body, so each access calls
 * InstantiateProperty or InstantiateDspObject again with a block path and type strings. The
 * receiver gains and duckers sit under the input processing block, the mic gain under the intercom
 * block, and the output gains and all eleven EQ filters under the output processing block.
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

namespace Evvofen.ObvoRa.Devices.Intercoms
{
    public class IcmMib : CobranetDspMib
    {
        /// <summary>
        /// Shared by all instances and read-only once the static constructor has set it.
        /// </summary>
        static readonly XElement DspXml;

        /// <summary>
        /// If loading fails here, the runtime raises TypeInitializationException, and every later
        /// use of IcmMib fails as well, because a static constructor is not run a second time.
        /// </summary>
        static IcmMib()
        {
            DspXml = XElement.Load( Path.GetDirectoryName( Assembly.GetExecutingAssembly().CodeBase )
                + "\\Resources\\EVVOFEN_9612ICM.xml" );
        }

        /// <summary>
        /// Every instance is constructed with the same loaded XElement; the file is not read again
        /// for each instance.
        /// </summary>
        public IcmMib() : base( DspXml ) { }

        /// <summary>
        /// The four receiver gains differ only in the RX number inside the block path, and all four
        /// pass the same type and field strings.
        /// </summary>
        public SnmpProperty<Gain> CobranetReceiver1Gain => 
            InstantiateProperty<Gain>( "Input Processing Block/CN RX1 Audio Gain", "gain", "g" );
        public SnmpProperty<Gain> CobranetReceiver2Gain => 
            InstantiateProperty<Gain>( "Input Processing Block/CN RX2 Audio Gain", "gain", "g" );
        public SnmpProperty<Gain> CobranetReceiver3Gain => 
            InstantiateProperty<Gain>( "Input Processing Block/CN RX3 Audio Gain", "gain", "g" );
        public SnmpProperty<Gain> CobranetReceiver4Gain => 
            InstantiateProperty<Gain>( "Input Processing Block/CN RX4 Audio Gain", "gain", "g" );
        public SnmpProperty<Gain> IntercomMicGain => 
            InstantiateProperty<Gain>( "Intercom/Handset Mic Processing Block/Intercom Mic Gain", "gain", "g" );
        /// <summary>
        /// The direct and handset outputs have separate gains, and by their block paths the EQ
        /// filters below act only on the direct output path.
        /// </summary>
        public SnmpProperty<Gain> DirectOutputGain =>
             InstantiateProperty<Gain>( "Output Processing Block/Direct Output Gain", "gain", "g" );
        public SnmpProperty<Gain> HandsetOutputGain =>
             InstantiateProperty<Gain>( "Output Processing Block/Handset Output Gain", "gain", "g" );


        /// <summary>
        /// Ducker depths use FixedPoint8X23 instead of Gain, with the ducker type and depth
        /// strings, and each path names the ducker inside that receiver's own ducker block.
        /// </summary>
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver1DuckLevel => 
            InstantiateProperty<FixedPoint8X23>( "Input Processing Block/CN RX1 Ducker/Ducker",
                "dynamic_ducker", "dsp_depth" );
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver2DuckLevel => 
            InstantiateProperty<FixedPoint8X23>( "Input Processing Block/CN RX2 Ducker/Ducker",
                "dynamic_ducker", "dsp_depth" );
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver3DuckLevel => 
            InstantiateProperty<FixedPoint8X23>( "Input Processing Block/CN RX3 Ducker/Ducker",
                "dynamic_ducker", "dsp_depth" );
        internal SnmpProperty<FixedPoint8X23> CobranetReceiver4DuckLevel => 
            InstantiateProperty<FixedPoint8X23>( "Input Processing Block/CN RX4 Ducker/Ducker",
                "dynamic_ducker", "dsp_depth" );



        /// <summary>
        /// The band order is eight parametric filters, then high-pass, then low-pass, then the ninth
        /// parametric filter. Save and load
        /// walk bands in this order, so inserting or reordering entries changes which band is
        /// written first.
        /// </summary>
        public IEnumerable<IEQCurveBand> MasterEQ
        {
            // The iterator is lazy: each enumeration reads every filter property again and so
            // calls InstantiateDspObject again, which means a caller that walks the bands twice
            // makes those calls on both passes.
            get
            {
                yield return Parametric1Filter;
                yield return Parametric2Filter;
                yield return Parametric3Filter;
                yield return Parametric4Filter;
                yield return Parametric5Filter;
                yield return Parametric6Filter;
                yield return Parametric7Filter;
                yield return Parametric8Filter;
                yield return HighPassFilter;
                yield return LowPassFilter;
                yield return Parametric9Filter;
            }
        }

        /// <summary>
        /// The filters are private and reached only through MasterEQ; all of them sit under the
        /// direct output nine-band EQ block, with the high-pass and low-pass each using their own
        /// type string and the nine parametric bands sharing one.
        /// </summary>
        HighPassEQFilter HighPassFilter =>
            InstantiateDspObject<HighPassEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output High Pass",
                "filter_highpass_transposed_direct_II" );
        LowPassEQFilter LowPassFilter =>
            InstantiateDspObject<LowPassEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Low Pass",
                "filter_lowpass_transposed_direct_II" );
        ParametricEQFilter Parametric1Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 1",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric2Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 2",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric3Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 3",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric4Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 4",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric5Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 5",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric6Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 6",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric7Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 7",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric8Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 8",
                "equalizer_parametric_transposed_direct_II" );
        ParametricEQFilter Parametric9Filter =>
            InstantiateDspObject<ParametricEQFilter>( "Output Processing Block/Direct Output 9 Band Parametric EQ Block/Direct Output Parametric 9",
                "equalizer_parametric_transposed_direct_II" );
    }
}
