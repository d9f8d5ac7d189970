using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Zop1544C
{
    /// <summary>
    /// This is the root of the device's settings tree. Every section below takes an identifier
    /// suffix that is relative to its parent, as the numbering in the summaries shows. For example,
    /// DspSection (".1") then MonitorSection (".1") then MonitorMeter (".3.0") together describe
    /// NodeOid + ".1.1.3.0". Changing any suffix moves every node beneath it.
    /// </summary>
    public class Zop1544CMib : Configuration.SNMP.SnmpMib
    {
        /// <summary>
        /// This is the enterprise subtree prefix for this device. All section and property suffixes
        /// in this class are appended beneath it, so it must stay in step with the agent's tree.
        /// </summary>
        protected override string NodeOid => "1.3.6.1.4.1.24956.1.2.3";

        /// <summary>
        /// DSP commands section (.1)
        /// </summary>
        public DspMib DspSection => InstantiateMibSection<DspMib>(".1");

        /// <summary>
        /// Ambient Gain (.2)
        /// </summary>
        public AmbientMib AmbientSection => InstantiateMibSection<AmbientMib>(".2");

        /// <summary>
        /// Paging (.3)
        /// Used to support paging audio ducking and relay control.
        /// </summary>
        public PagingMib PagingSection => InstantiateMibSection<PagingMib>(".3");

        /// <summary>
        /// Status (.4)
        /// Includes overall & Input diagnostics.
        /// </summary>
        public StatusMib StatusSection => InstantiateMibSection<StatusMib>(".4");

        /// <summary>
        /// Control (.5)
        /// Includes instructions for Auto-testing and monitor point.
        /// Also housing IP network configuration commands.
        /// </summary>
        public ControlMib ControlSection => InstantiateMibSection<ControlMib>(".5");

        /// <summary>
        /// Contains commands issued by the DSP.
        /// </summary>
        public class DspMib : Configuration.SNMP.SnmpMib
        {
            /// <summary>
            /// Monitor Commands (DSP.1)
            /// </summary>
            public MonitorMib MonitorSection => InstantiateMibSection<MonitorMib>(".1");

            /// <summary>
            /// Test Commands (DSP.2)
            /// </summary>
            public TestMib TestSection => InstantiateMibSection<TestMib>(".2");

            /// <summary>
            /// Miscellaneous Commands (DSP.3)
            /// </summary>
            public MiscellaneousMib MiscellaneousSection => InstantiateMibSection<MiscellaneousMib>(".3");

            /// <summary>
            /// Input Conditioning Commands (DSP.4)
            /// </summary>
            public InputConditioningMib[] InputConditioningSection =>
            [
                InstantiateMibSection<InputConditioningMib>(".4.1"),
                InstantiateMibSection<InputConditioningMib>(".4.2"),
                InstantiateMibSection<InputConditioningMib>(".4.3"),
                InstantiateMibSection<InputConditioningMib>(".4.4")
            ];

            /// <summary>
            /// Input Select Commands (DSP.5)
            /// </summary>
            public InputSelectMib InputSelectSection => InstantiateMibSection<InputSelectMib>(".5");

            /// <summary>
            /// Processing Commands (DSP.6)
            /// </summary>
            public DspChannelMib[] DspChannels =>
            [
                InstantiateMibSection<DspChannelMib>(".6.1"),
                InstantiateMibSection<DspChannelMib>(".6.2"),
                InstantiateMibSection<DspChannelMib>(".6.3"),
                InstantiateMibSection<DspChannelMib>(".6.4"),
            ];

            /// <summary>
            /// Output - Analog Commands (DSP.7)
            /// </summary>
            public OutputSelectMib AnalogOupOutputSelectSection => InstantiateMibSection<OutputSelectMib>(".7");

            /// <summary>
            /// Output - Network Commands (DSP.8)
            /// </summary>
            public OutputSelectMib NetOutputSelectSection => InstantiateMibSection<OutputSelectMib>(".8");

            /// <summary>
            /// Production Commands (DSP.9)
            /// </summary>
            public DspProductionMib DspProductionSection => InstantiateMibSection<DspProductionMib>(".9");

            /// <summary>
            /// Monitor readbacks. Only MonitorSelector is writable; the level and meter values are
            /// exposed read-only. Monitor points 1 to 12 take leaves .4.0 to .15.0, so point n is
            /// at leaf .(n+3).0; for example, point 7 is at .10.0.
            /// </summary>
            public class MonitorMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// MonitorSelector (DSP.1.1.0)
                /// This is the member that is selected to be monitored.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> MonitorSelector => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// MonitorListenLevelControl (DSP.1.2.0)
                /// Reads back the loudness of the monitored output or input.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".2.0");

                /// <summary>
                /// MonitorMeter (DSP.1.3.0)
                /// Reads back the level of the monitored output or input in dB.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorMeter => InstantiateReadOnlyProperty<Integer32>(".3.0");

                /// <summary>
                /// MonitorPoint1ListenLevelControl (DSP.1.4.0)
                /// Reads back the loudness of the selector monitor point 1.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint1ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".4.0");

                /// <summary>
                /// MonitorPoint2ListenLevelControl (DSP.1.5.0)
                /// Reads back the loudness of the selector monitor point 2.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint2ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".5.0");

                /// <summary>
                /// MonitorPoint3ListenLevelControl (DSP.1.6.0)
                /// Reads back the loudness of the selector monitor point 3.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint3ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".6.0");

                /// <summary>
                /// MonitorPoint4ListenLevelControl (DSP.1.7.0)
                /// Reads back the loudness of the selector monitor point 4.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint4ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".7.0");

                /// <summary>
                /// MonitorPoint5ListenLevelControl (DSP.1.8.0)
                /// Reads back the loudness of the selector monitor point 5.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint5ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".8.0");

                /// <summary>
                /// MonitorPoint6ListenLevelControl (DSP.1.9.0)
                /// Reads back the loudness of the selector monitor point 6.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint6ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".9.0");

                /// <summary>
                /// MonitorPoint7ListenLevelControl (DSP.1.10.0)
                /// Reads back the loudness of the selector monitor point 7.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint7ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".10.0");

                /// <summary>
                /// MonitorPoint8ListenLevelControl (DSP.1.11.0)
                /// Reads back the loudness of the selector monitor point 8.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint8ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".11.0");

                /// <summary>
                /// MonitorPoint9ListenLevelControl (DSP.1.12.0)
                /// Reads back the loudness of the selector monitor point 9.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint9ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".12.0");

                /// <summary>
                /// MonitorPoint10ListenLevelControl (DSP.1.13.0)
                /// Reads back the loudness of the selector monitor point 10.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint10ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".13.0");

                /// <summary>
                /// MonitorPoint11ListenLevelControl (DSP.1.14.0)
                /// Reads back the loudness of the selector monitor point 11.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint11ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".14.0");

                /// <summary>
                /// MonitorPoint12ListenLevelControl (DSP.1.15.0)
                /// Reads back the loudness of the selector monitor point 12.
                /// This is in alaw.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MonitorPoint12ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".15.0");
            }

            /// <summary>
            /// Test tone generator settings. TestSelector uses the same numeric values as the
            /// TestMethod enum in the control section. TestDwellTime is a 16.16 fixed-point value,
            /// so whole seconds are shifted left by 16 bits; for example, 2.5 s goes on the wire as
            /// 163840.
            /// </summary>
            public class TestMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// TestSelector (DSP.2.1.0)
                /// Value meanings:
                ///  NoTest = 0,
                ///  Test = 1,
                ///  Set = 129
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> TestSelector => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// TestLevel (DSP.2.2.0)
                /// The level of the test tone in dBu.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> TestLevel => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// TestFrequency (DSP.2.3.0)
                /// The frequency of the test tone in Hz.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> TestFrequency => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// TestBandPassFilter (DSP.2.4)
                /// The Band pass filter used to remove environmental noise to fine tune system sensitivity.
                /// </summary>
                public Configuration.SNMP.EqBand TestBandPassFilter => InstantiateMibSection<Configuration.SNMP.EqBand>(".4");

                /// <summary>
                /// TestMeter (DSP.2.5.0)
                /// Reads back testing level in dB.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> TestMeter => InstantiateProperty<Integer32>(".5.0");

                /// <summary>
                /// TestDwellTime (DSP.2.6.0)
                /// This is a time in seconds.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> TestDwellTime => InstantiateProperty<FixedPoint16X16>(".6.0");
            }

            /// <summary>
            /// This section is entirely read-only. The logic input readbacks begin at input 5, so
            /// leaf .n.0 reports logic input n+4. Do not index these as inputs 1 to 4.
            /// </summary>
            public class MiscellaneousMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// LogicInput5ReadBack (DSP.3.1.0)
                /// This is the Pulse value on Logic Input 5. Low = 0, High = 1
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LogicInput5ReadBack => InstantiateReadOnlyProperty<Integer32>(".1.0");

                /// <summary>
                /// LogicInput6ReadBack (DSP.3.2.0)
                /// This is the Pulse value on Logic Input 6. Low = 0, High = 1
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LogicInput6ReadBack => InstantiateReadOnlyProperty<Integer32>(".2.0");

                /// <summary>
                /// LogicInput7ReadBack (DSP.3.3.0)
                /// This is the pulse value on Logic Input 7. Low = 0, High = 1
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LogicInput7ReadBack => InstantiateReadOnlyProperty<Integer32>(".3.0");

                /// <summary>
                /// LogicInput8ReadBack (DSP.3.4.0)
                /// This is the pulse value on Logic Input 8. Low = 0, High = 1
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LogicInput8ReadBack => InstantiateReadOnlyProperty<Integer32>(".4.0");

                /// <summary>
                /// ToneLevel (DSP.3.5.0)
                /// This is the analog output tone level in dBs.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> ToneLevel => InstantiateReadOnlyProperty<Integer32>(".5.0");

                /// <summary>
                /// ToneFrequency (DSP.3.6.0)
                /// This is the analog output tone frequency in Hz.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> ToneFrequency => InstantiateReadOnlyProperty<Integer32>(".6.0");
            }

            /// <summary>
            /// One instance of this class exists per input, and the parent's array places them at
            /// .4.1 to .4.4. Each instance contains one compressor and five EQ bands, all at fixed
            /// suffixes relative to that input's node.
            /// </summary>
            public class InputConditioningMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Gain (DSP.4.1.0)
                /// Input gain setting in dB [-27 to 27]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Gain => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// CompressorSection (DSP.4.2)
                /// </summary>
                public CompressorMib CompressorSection => InstantiateMibSection<CompressorMib>(".2");

                /// <summary>
                /// High pass filter (DSP.4.3)
                /// </summary>
                public Configuration.SNMP.EqBand HighPassFilterSection => InstantiateMibSection<Configuration.SNMP.EqBand>(".3");

                /// <summary>
                /// Low pass filter (DSP.4.4)
                /// </summary>
                public Configuration.SNMP.EqBand LowPassFilterSection => InstantiateMibSection<Configuration.SNMP.EqBand>(".4");

                /// <summary>
                /// Parametric 1 filter 1 (DSP.4.5)
                /// </summary>
                public Configuration.SNMP.EqBand Parametric1Filter1Section => InstantiateMibSection<Configuration.SNMP.EqBand>(".5");

                /// <summary>
                /// Parametric 1 filter 2 (DSP.4.6)
                /// </summary>
                public Configuration.SNMP.EqBand Parametric1Filter2Section => InstantiateMibSection<Configuration.SNMP.EqBand>(".6");

                /// <summary>
                /// Parametric 1 filter 3 (DSP.4.7)
                /// </summary>
                public Configuration.SNMP.EqBand Parametric1Filter3Section => InstantiateMibSection<Configuration.SNMP.EqBand>(".7");
            }

            /// <summary>
            /// Input selection: a single outputs block, followed by four per-input channel blocks
            /// at .2.1 to .2.4. Array index 0 is input 1.
            /// </summary>
            public class InputSelectMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Outputs (DSP.5.1)
                /// </summary>
                public InputSelectOutputsMib OutputsSection => InstantiateMibSection<InputSelectOutputsMib>(".1");

                /// <summary>
                /// Input channels (DSP.5.2)
                /// </summary>
                public InputSelectChannelMib[] ChannelSections =>
                [
                    InstantiateMibSection<InputSelectChannelMib>(".2.1"),
                    InstantiateMibSection<InputSelectChannelMib>(".2.2"),
                    InstantiateMibSection<InputSelectChannelMib>(".2.3"),
                    InstantiateMibSection<InputSelectChannelMib>(".2.4")
                ];
            }

            /// <summary>
            /// Mix selectors for four outputs. The page and BGM selectors for the same output are
            /// adjacent leaves, not separate subtrees.
            /// </summary>
            public class InputSelectOutputsMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Page mixes sit on the odd leaves and BGM mixes on the even ones, so the two
                /// arrays interleave. Array index i maps to leaf .(2i+1).0 here. For example, index
                /// 2 gives .5.0, and its BGM partner in BgmMixes gives .6.0. Reordering either list
                /// breaks that pairing.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32>[] PageMixes =>
                [
                    InstantiateProperty<Integer32>(".1.0"),
                    InstantiateProperty<Integer32>(".3.0"),
                    InstantiateProperty<Integer32>(".5.0"),
                    InstantiateProperty<Integer32>(".7.0"),
                ];

                /// <summary>
                /// This is the even-leaf half of the interleave: index i maps to .(2i+2).0, so
                /// index 0 is .2.0 and index 3 is .8.0. Keep it the same length and order as
                /// PageMixes so the same index addresses the same output.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32>[] BgmMixes =>
                [
                    InstantiateProperty<Integer32>(".2.0"),
                    InstantiateProperty<Integer32>(".4.0"),
                    InstantiateProperty<Integer32>(".6.0"),
                    InstantiateProperty<Integer32>(".8.0")
                ];
            }

            /// <summary>
            /// This class is reached only through ChannelSections. Its level leaves sit one level
            /// deeper, at .1.1.0 and .1.2.0, than a plain .n.0 property would.
            /// </summary>
            public class InputSelectChannelMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// PageLevel (DSP.5.2.[1-4].1.1.0)
                /// This is the page level [0-100]%
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> PageLevel => InstantiateProperty<Integer32>(".1.1.0");

                /// <summary>
                /// BgmLevel (DSP.5.2.[1-4].1.2.0)
                /// This is the background level [0-100]%
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BgmLevel => InstantiateProperty<Integer32>(".1.2.0");

                /// <summary>
                ///DuckerSection (DSP.5.2.[1-4].2)
                /// </summary>
                public DuckerMib DuckerSection => InstantiateMibSection<DuckerMib>(".2");
            }

            /// <summary>
            /// Ducker timing for one input channel. It shares its leaf layout (.1.0, .2.0, .3.0)
            /// with CompressorMib, but the two are separate classes reached under different
            /// parents.
            /// </summary>
            public class DuckerMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Rms (DSP.5.2.[1-4].2.1.0)
                /// Window size in milliseconds [0-500]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Rms => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// HoldMS (DSP.5.2.[1-4].2.2.0)
                /// Remains at set level for this time in milliseconds [0-2550]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> HoldMS => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// Decay (DSP.5.2.[1-4].2.3.0)
                /// Rate of decay [0-100] %
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Decay => InstantiateProperty<Integer32>(".3.0");
            }

            /// <summary>
            /// The compressor for one conditioned input, at .2 under that input. The unit notes on
            /// these leaves differ from the ducker's; the device is what decides how the values are
            /// interpreted.
            /// </summary>
            public class CompressorMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Rms (DSP.4.2.1.0)
                /// Window size in milliseconds [0-500]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Rms => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// HoldMS (DSP.4.2.2.0)
                /// Remains at set level for this time in microseconds [0-2550]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> HoldMS => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// Decay (DSP.4.2.3.0)
                /// Rate of decay in microseconds [0-100] uS
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Decay => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// Level (DSP.4.2.4.0)
                /// Dynamic range in dB [0-100] %
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Level => InstantiateProperty<Integer32>(".4.0");
            }

            /// <summary>
            /// Processing for one of four channels (.6.1 to .6.4). The gains use a 0 to 100 scale
            /// across -24 to +24 dB, which is 0.48 dB per step; for example, 50 is 0 dB and 75 is
            /// +12 dB.
            /// </summary>
            public class DspChannelMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// PageGain (DSP.6.1.0)
                /// Controls the amount of gain available for page input audio.
                /// 0 is -24dB, 100 is 24dB with intermediary values respectively.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> PageGain => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// BaseGain (DSP.6.2.0)
                /// Controls the amount of gain available for background audio.
                /// 0 is -24db, 100 is 24dB with intermediary values respectively.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BaseGain => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// Delay (DSP.6.3.0)
                /// Not supported
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Delay => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// AmbientGain (DSP.6.4.0)
                /// Controls ambient gain, there are 8 channels of ambient with id's 1 - 8
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> AmbientGain => InstantiateProperty<Integer32>(".4.0");

                /// <summary>
                /// ProgramMeter (DSP.6.5.0)
                /// Reads back audio volume on the input in dB.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> ProgramMeter => InstantiateReadOnlyProperty<Integer32>(".5.0");

                /// <summary>
                /// TestInsertMib (DSP.6.6)
                /// </summary>
                public TestInsertMib TestInsertSection => InstantiateMibSection<TestInsertMib>(".6");

                /// <summary>
                /// OutputMeter (DSP.6.7.0)
                /// Reads back audio volume on the input in dB.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> OutputMeter => InstantiateReadOnlyProperty<Integer32>(".7.0");

                /// <summary>
                /// ChannelProcessingSection (DSP.6.8)
                /// </summary>
                public ChannelProcessingMib ProcessingSection => InstantiateMibSection<ChannelProcessingMib>(".8");

                /// <summary>
                /// Signal generator gains inserted into this channel, on a 0 to 100 scale.
                /// </summary>
                public class TestInsertMib : Configuration.SNMP.SnmpMib
                {
                    /// <summary>
                    /// ProgramGain (DSP.6.6.1.0)
                    /// Program 1 level control signal generator gain [0-100]
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> ProgramGain => InstantiateProperty<Integer32>(".1.0");

                    /// <summary>
                    /// ToneGain (DSP.6.6.2.0)
                    /// Program 2 level control signal generator gain [0-100]
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> ToneGain => InstantiateProperty<Integer32>(".2.0");
                }

                /// <summary>
                /// Eleven EQ bands are numbered .1 to .11. Low pass comes first, then parametric 1
                /// to 9 at .2 to .10, and high pass comes last. This ordering is the reverse of
                /// InputConditioningMib, where high pass comes before low pass.
                /// </summary>
                public class ChannelProcessingMib : Configuration.SNMP.SnmpMib
                {
                    /// <summary>
                    /// LowPass (DSP.6.8.1)
                    /// </summary>
                    public Configuration.SNMP.EqBand LowPassFilter => InstantiateMibSection<Configuration.SNMP.EqBand>(".1");

                    /// <summary>
                    /// Parametric Filter 1 (DSP.6.8.2)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter1 => InstantiateMibSection<Configuration.SNMP.EqBand>(".2");

                    /// <summary>
                    /// Parametric Filter 2 (DSP.6.8.3)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter2 => InstantiateMibSection<Configuration.SNMP.EqBand>(".3");

                    /// <summary>
                    /// Parametric Filter 3 (DSP.6.8.4)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter3 => InstantiateMibSection<Configuration.SNMP.EqBand>(".4");

                    /// <summary>
                    /// Parametric Filter 4 (DSP.6.8.5)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter4 => InstantiateMibSection<Configuration.SNMP.EqBand>(".5");

                    /// <summary>
                    /// Parametric Filter 5 (DSP.6.8.6)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter5 => InstantiateMibSection<Configuration.SNMP.EqBand>(".6");

                    /// <summary>
                    /// Parametric Filter 6 (DSP.6.8.7)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter6 => InstantiateMibSection<Configuration.SNMP.EqBand>(".7");

                    /// <summary>
                    /// Parametric Filter 7 (DSP.6.8.8)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter7 => InstantiateMibSection<Configuration.SNMP.EqBand>(".8");

                    /// <summary>
                    /// Parametric Filter 8 (DSP.6.8.9)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter8 => InstantiateMibSection<Configuration.SNMP.EqBand>(".9");

                    /// <summary>
                    /// Parametric Filter 9 (DSP.6.8.10)
                    /// </summary>
                    public Configuration.SNMP.EqBand ParametricFilter9 => InstantiateMibSection<Configuration.SNMP.EqBand>(".10");

                    /// <summary>
                    /// HighPass Filter (DSP.6.8.11)
                    /// </summary>
                    public Configuration.SNMP.EqBand HighPassFilter => InstantiateMibSection<Configuration.SNMP.EqBand>(".11");
                }
            }

            /// <summary>
            /// One class serves both the analog (.7) and network (.8) output selectors. Edits here
            /// therefore change both sections at once.
            /// </summary>
            public class OutputSelectMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// Output1 (DSP.7,8.1)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Output1 => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// Output2 (DSP.7,8.2)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Output2 => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// Output3 (DSP.7,8.3)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Output3 => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// Output4 (DSP.7,8.4)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> Output4 => InstantiateProperty<Integer32>(".4.0");
            }

            /// <summary>
            /// Production and measurement readbacks. LevelMeter and THDReadBack are integers in
            /// tenths of their unit; for example, a raw value of 15 means 1.5%.
            /// </summary>
            public class DspProductionMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// THDSelect (DSP.9.1.0)
                /// Enable or disable THD monitoring.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> THDSelect => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// LevelMeter (DSP.9.2.0)
                /// Internal signal level at a selected internal node.
                /// The selected analog output is in control.SNMP node .1.3.6.1.4.1.24956.1.2.3.5.1.11.0
                /// This is in dba, ranges from -100 to +20 .1dbA.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LevelMeter => InstantiateReadOnlyProperty<Integer32>(".2.0");

                /// <summary>
                /// RunAverage1Section (DSP.9.3)
                /// </summary>
                public RunAverageMib RunAverage1Section => InstantiateMibSection<RunAverageMib>(".3");

                /// <summary>
                /// RunAverage2Section (DSP.9.4)
                /// </summary>
                public RunAverageMib RunAverage2Section => InstantiateMibSection<RunAverageMib>(".4");

                /// <summary>
                /// ReadBack (DSP.9.5.0)
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> ReadBack => InstantiateReadOnlyProperty<Integer32>(".5.0");

                /// <summary>
                /// THDReadBack (DSP.9.6.0)
                /// This is in percentage - ".1%
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> THDReadBack => InstantiateReadOnlyProperty<Integer32>(".6.0");

                /// <summary>
                /// One class is used for both running averages (.3 and .4). The two differ only in
                /// the parent suffix, so both share this leaf layout.
                /// </summary>
                public class RunAverageMib : Configuration.SNMP.SnmpMib
                {
                    /// <summary>
                    /// TC (DSP.9.3.1.0 / DSP.9.4.1.0)
                    /// 0-50 ms
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> TC => InstantiateProperty<Integer32>(".1.0");

                    /// <summary>
                    /// Hold (DSP.9.3.2.0 / DSP.9.4.2.0)
                    /// 0-50 s
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> Hold => InstantiateProperty<Integer32>(".2.0");

                    /// <summary>
                    /// Decay (DSP.9.3.3.0 / DSP.9.4.3.0)
                    /// -2 - 100 dB/s
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> Decay => InstantiateProperty<Integer32>(".3.0");
                }
            }
        }

        /// <summary>
        /// Ambient gain processing: a general block, then four channel blocks at .2.1 to .2.4.
        /// </summary>
        public class AmbientMib : Configuration.SNMP.SnmpMib
        {
            /// <summary>
            /// GeneralSection (Ambient.1)
            /// </summary>
            public AmbientGeneralMib GeneralSection => InstantiateMibSection<AmbientGeneralMib>(".1");

            /// <summary>
            /// Ambient Channel sections (Ambient.2)
            /// </summary>
            public AmbientChannel[] Channels =>
            [
                InstantiateMibSection<AmbientChannel>(".2.1"),
                InstantiateMibSection<AmbientChannel>(".2.2"),
                InstantiateMibSection<AmbientChannel>(".2.3"),
                InstantiateMibSection<AmbientChannel>(".2.4")
            ];

            /// <summary>
            /// Most values here are 16.16 fixed point. The 0.0 to 24.0 limits are therefore sent as
            /// 0 to 1572864 (that is, 24 × 65536).
            /// </summary>
            public class AmbientGeneralMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// ReleaseLimit (Ambient.1.1.0)
                /// Max amount to decreas gain [0.0 - 24.0]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> ReleaseLimit => InstantiateProperty<FixedPoint16X16>(".1.0");

                /// <summary>
                /// AttackWindow (Ambient.1.2.0)
                /// Max amount to increase gain [0.0 - 24.0]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> AttackWindow => InstantiateProperty<FixedPoint16X16>(".2.0");

                /// <summary>
                /// SensorReadings (Ambient.1.3.[1-8].0)
                /// Sets the individual remote sensor readings a fixed point 16.16 values
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16>[] SensorReadings =>
                [
                    InstantiateProperty<FixedPoint16X16>(".3.1.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.2.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.3.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.4.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.5.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.6.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.7.0"),
                    InstantiateProperty<FixedPoint16X16>(".3.8.0")
                ];
            }

            /// <summary>
            /// Per-channel ambient settings. The gain and time values are 16.16 fixed point; only
            /// CombinedRemoteReading and AmbientAnalysisMode (0 = remote, 1 = average) are plain
            /// integers. CalculatedGain and FilteredGain are documented as readbacks, yet they are
            /// exposed through writable property types.
            /// </summary>
            public class AmbientChannel : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// CombinedRemoteReading (Ambient.2.1.1.0)
                /// This is a read back value of the combined ambient readings.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> CombinedRemoteReading => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// AmbientAnalysisMode (Ambient.2.1.2.0)
                /// mode The method used to analyse the inputs. [Remote - 0, Average - 1].
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> AmbientAnalysisMode => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// ScalingConstant (Ambient.2.1.3.0)
                /// Factor to scale the proportional gain by [0.0 - 6.0]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> ScalingConstant => InstantiateProperty<FixedPoint16X16>(".3.0");

                /// <summary>
                /// RemoteThreshold (Ambient.2.1.4.0)
                /// Remote level below which no ambient gain changes are applied.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> RemoteThreshold => InstantiateProperty<FixedPoint16X16>(".4.0");

                /// <summary>
                /// MaxGain (Ambient.2.1.5.0)
                /// Max amount to increas gain [0.0 - 24.0]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> MaxGain => InstantiateProperty<FixedPoint16X16>(".5.0");

                /// <summary>
                /// AttackTime (Ambient.2.1.6.0)
                /// Maximum time at which gain can be increased [0 - 60] in seconds
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> AttackTime => InstantiateProperty<FixedPoint16X16>(".6.0");

                /// <summary>
                /// ReleaseTime (Ambient.2.1.7.0)
                /// Maximum amount by which gain can be decreased [0 - 120] in seconds
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> ReleaseTime => InstantiateProperty<FixedPoint16X16>(".7.0");

                /// <summary>
                /// CalibrationConstant (Ambient.2.1.8.0)
                /// calibr Calibration for remote [0.0 - 24.0]
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> CalibrationConstant => InstantiateProperty<FixedPoint16X16>(".8.0");

                /// <summary>
                /// CalculatedGain (Ambient.2.1.9.0)
                /// A read back property of the calculated gain from ambient processing before filtering is applied.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> CalculatedGain => InstantiateProperty<FixedPoint16X16>(".9.0");

                /// <summary>
                /// FilteredGain (Ambient.2.1.10.0)
                /// A read back property of the calculated gain from ambient processing after filtering is applied.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> FilteredGain => InstantiateProperty<FixedPoint16X16>(".10.0");
            }
        }

        /// <summary>
        /// Paging behaviour: a general block plus four channel blocks at .2.1 to .2.4.
        /// </summary>
        public class PagingMib : Configuration.SNMP.SnmpMib
        {
            /// <summary>
            /// GeneralSection (Paging.1)
            /// </summary>
            public PagingGeneralMib GeneralSection => InstantiateMibSection<PagingGeneralMib>(".1");

            /// <summary>
            /// Channel sections (Paging.2)
            /// </summary>
            public PagingChannelMib[] Channels =>
            [
                InstantiateMibSection<PagingChannelMib>(".2.1"),
                InstantiateMibSection<PagingChannelMib>(".2.2"),
                InstantiateMibSection<PagingChannelMib>(".2.3"),
                InstantiateMibSection<PagingChannelMib>(".2.4")
            ];

            /// <summary>
            /// Settings that apply to all paging channels. BgmDuckRecoveryTime is 16.16 fixed
            /// point, while the other two values are plain integers.
            /// </summary>
            public class PagingGeneralMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// BgmDuck (Paging.1.1.0)
                /// Determines if paging will duck BGM on all channels regardless of individual channels states
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BgmDuck => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// BgmDuckRecoveryTime (Paging.1.2.0)
                /// Time taken after page completes for BGM to return to full level on channels with BGM duck enabled
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> BgmDuckRecoveryTime => InstantiateProperty<FixedPoint16X16>(".2.0");

                /// <summary>
                /// EnablePagingPowerSaveMode (Paging.1.3.0)
                /// Controls the behavior of the Logic 8 activation with pages. If it is enabled Logic 8 is active where there is a page and not BGM only.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> EnablePagingPowerSaveMode => InstantiateProperty<Integer32>(".3.0");
            }

            /// <summary>
            /// The relay fields are bitmasks, so one value can drive several relays; for example, 5
            /// sets bits 0 and 2. The leaves run from .1.0 to .7.0, directly under each channel
            /// node.
            /// </summary>
            public class PagingChannelMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// BgmLevel (Paging.2.1.1.0)
                /// Level the BGM is ducked to on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BgmLevel => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// BgmRelays (Paging.2.2.1.0)
                /// Bitmask of which relays are activiated when BGM is on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BgmRelays => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// PageLevel (Paging.2.3.1.0)
                /// Level the BGM is ducked to on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> PageLevel => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// PageRelays (Paging.2.4.1.0)
                /// Bitmask of which relays are activiated when a page is on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> PageRelays => InstantiateProperty<Integer32>(".4.0");

                /// <summary>
                /// AlarmLevel (Paging.2.5.1.0)
                /// Level the BGM is ducked to on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> AlarmLevel => InstantiateProperty<Integer32>(".5.0");

                /// <summary>
                /// AlarmRelays (Paging.2.6.1.0)
                /// Bitmask of which relays are activiated when alarm is on this channel
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> AlarmRelays => InstantiateProperty<Integer32>(".6.0");

                /// <summary>
                /// BackupChannel (Paging.2.7.1.0)
                /// Channel a page is switched to if this channel fails
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> BackupChannel => InstantiateProperty<Integer32>(".7.0");
            }
        }

        /// <summary>
        /// Status readbacks. LogicInputStatuses covers all eight logic inputs, with index i mapping
        /// to input i+1.
        /// </summary>
        public class StatusMib : Configuration.SNMP.SnmpMib
        {
            /// <summary>
            /// OverallMib (Status.1)
            /// </summary>
            public OverallMib OverallSection => InstantiateMibSection<OverallMib>(".1");

            /// <summary>
            /// Status input tests (Status.2)
            /// </summary>
            public StatusInputMib[] StatusInputTests =>
            [
                InstantiateMibSection<StatusInputMib>(".2.1"),
                InstantiateMibSection<StatusInputMib>(".2.2"),
                InstantiateMibSection<StatusInputMib>(".2.3"),
                InstantiateMibSection<StatusInputMib>(".2.4")
            ];

            /// <summary>
            /// LogicInputStatus (Status.3.[1-8].0)
            /// 0 - Off/Normal, 1 - On/Fault
            /// </summary>
            public Configuration.SNMP.ReadOnlySnmpProperty<Integer32>[] LogicInputStatuses =>
            [
                InstantiateReadOnlyProperty<Integer32>(".3.1.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.2.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.3.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.4.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.5.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.6.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.7.0"),
                InstantiateReadOnlyProperty<Integer32>(".3.8.0")
            ];

            /// <summary>
            /// SystemFaults is a bitfield. Low bits (0 to 2) stop normal operation, and bits 8 to
            /// 10 mark reduced operation. Test individual bits with masks; for example, (value
            /// &amp; 0x100) != 0 means bit 8 is set.
            /// </summary>
            public class OverallMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// SystemFaults (Status.1.1.0)
                /// Value is a bitfield to keep track of faults:
                ///  Errors that prevent normal operation:
                ///    Bit 0 set indicates that a FLASH memory failure has been detected.
                ///    Bit 1 set indicates that a the paging relay driver failed to activate under a page condition.
                ///    Bit 2 set indicates that an analog output port is distorted.
                ///  Errors that allow system to operate, but at a reduced performance level:
                ///    Bit 8 set indicates that a channel is in paging.
                ///    Bit 9 set indicates that an alarm tone is playing.
                ///    Bit 10 set indicates that a paging relay output channel was ducked by an alarm.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> SystemFaults => InstantiateReadOnlyProperty<Integer32>(".1.0");
            }

            /// <summary>
            /// Automatic input test settings for one of four inputs. Tolerance, set value and
            /// reading are all 16.16 fixed-point dB, so they can be compared directly once decoded.
            /// </summary>
            public class StatusInputMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// OutputChannel (Status.2.1.0)
                /// Set to analog input channel to use to generate a test tone or a set of input selector channels?
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> OutputChannel => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// TestTolerance (Status.2.2.0)
                /// The allowable difference between the reading back and the set level in fP16X16 dB
                /// </summary>
                public Configuration.SNMP.SnmpProperty<FixedPoint16X16> TestTolerance => InstantiateProperty<FixedPoint16X16>(".2.0");

                /// <summary>
                /// SetValue (Status.2.3.0)
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<FixedPoint16X16> SetValue => InstantiateReadOnlyProperty<FixedPoint16X16>(".3.0");

                /// <summary>
                /// TestReading (Status.2.4.0)
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<FixedPoint16X16> TestReading => InstantiateReadOnlyProperty<FixedPoint16X16>(".4.0");
            }
        }

        /// <summary>
        /// Control section: general commands, four supervised inputs at .2.1.0 to .2.4.0, and
        /// network settings at .3.
        /// </summary>
        public class ControlMib : Configuration.SNMP.SnmpMib
        {
            /// <summary>
            /// GeneralSection (Control.1)
            /// </summary>
            public ControlGeneralMib GeneralSection => InstantiateMibSection<ControlGeneralMib>(".1");

            /// <summary>
            /// SupervisedInputs (Control.2.[1-4].0)
            /// </summary>
            public Configuration.SNMP.SnmpProperty<Integer32>[] SupervisedInputs =>
            [
                InstantiateProperty<Integer32>(".2.1.0"),
                InstantiateProperty<Integer32>(".2.2.0"),
                InstantiateProperty<Integer32>(".2.3.0"),
                InstantiateProperty<Integer32>(".2.4.0")
            ];

            /// <summary>
            /// NetworkSection (Control.3)
            /// </summary>
            public NetworkMib NetworkSection => InstantiateMibSection<NetworkMib>(".3");

            /// <summary>
            /// The general control leaves skip .5.0 and .6.0. ClearFaults and ResetFrame take
            /// effect only when a different number is written, so writing the same value again does
            /// nothing. The interval and timeout values count tenths of a second; for example, 50
            /// means 5 s, and a NetworkTimeout of 0 turns timeout checking off.
            /// </summary>
            public class ControlGeneralMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// These numbers are written to the device as plain Integer32 values through
                /// TestMode (and match the TestSelector values listed in the DSP test section). The
                /// members must therefore keep these exact numbers; renumbering or inserting
                /// members would change what gets sent. Nothing in this file casts to this enum, so
                /// callers must convert it to Integer32 themselves.
                /// </summary>
                public enum TestMethod
                {
                    NoTest = 0,
                    Test = 1,
                    /// <summary>
                    /// This value is not contiguous with the others, so range checks such as "value
                    /// &lt;= Test" would wrongly reject it.
                    /// </summary>
                    Set = 129
                }

                /// <summary>
                /// Auto test interval (Control.1.1.0)
                /// interval in 0.1 seconds A time interval at which the system should do automated testing.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> AutoTestInterval => InstantiateProperty<Integer32>(".1.0");

                /// <summary>
                /// TestMode (Control.1.2.0)
                /// TestMethod [Test - 1, NoTest-0, Set-129] determines what the auto test should do (Set new channel selection of Test channels)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> TestMode => InstantiateProperty<Integer32>(".2.0");

                /// <summary>
                /// MonitorPointToListenTo (Control.1.3.0)
                /// mon The monitor point to listen to.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> MonitorPointToListenTo => InstantiateProperty<Integer32>(".3.0");

                /// <summary>
                /// MonitorPointVolumeAdjustment (Control.1.4.0)
                /// level The volume adjustment for the monitored point.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> MonitorPointVolumeAdjustment => InstantiateProperty<Integer32>(".4.0");

                /// <summary>
                /// IdentifySelf (Control.1.7.0)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> IdentifySelf => InstantiateProperty<Integer32>(".7.0");

                /// <summary>
                /// ClearFaults (Control.1.8.0)
                /// seq nu This is a sequence number. Writing a new number indicates a new SNMP message, and causes the board to clear faults.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> ClearFaults => InstantiateProperty<Integer32>(".8.0");

                /// <summary>
                /// ResetFrame (Control.1.9.0)
                /// This is a sequence number. Writing a new number indicates a new SNMP message, and restarts the SNMP frame number counter from 1.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> ResetFrame => InstantiateProperty<Integer32>(".9.0");

                /// <summary>
                /// GroupNumber (Control.1.10.0)
                /// This is the group number of this SNMP message. Each group of messages (A long term variable change for instance) will have the same group number.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> GroupNumber => InstantiateProperty<Integer32>(".10.0");

                /// <summary>
                /// FrameNumber (Control.1.11.0)
                /// This number counts the group of messages starting from number 1.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> FrameNumber => InstantiateProperty<Integer32>(".11.0");

                /// <summary>
                /// MakePermanent (Control.1.12.0)
                /// When written, makes all current settings permanent.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> MakePermanent => InstantiateProperty<Integer32>(".12.0");

                /// <summary>
                /// MakeFactoryDefault (Control.1.13.0)
                /// When written, return all parameters to factory default.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> MakeFactoryDefault => InstantiateProperty<Integer32>(".13.0");

                /// <summary>
                /// KeepTestToneOn (Control.1.14.0)
                /// keep Test state through monitor point change.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> KeepTestToneOn => InstantiateProperty<Integer32>(".14.0");

                /// <summary>
                /// DeviceName (Control.1.15.0)
                /// The device name of this board.
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<OctetString> DeviceName => InstantiateReadOnlyProperty<OctetString>(".15.0");

                /// <summary>
                /// Version (Control.1.16.0)
                /// Firmware version
                /// </summary>
                public Configuration.SNMP.ReadOnlySnmpProperty<OctetString> Version => InstantiateReadOnlyProperty<OctetString>(".16.0");

                /// <summary>
                /// NetworkTimeout (Control.1.17.0)
                /// timeout in 0.1 seconds The time interval at which the network should be checked for timeouts. 0 mode will deactivate timeoutinterval checking.
                /// Timeout is time elapsed since last message received.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> NetworkTimeout => InstantiateProperty<Integer32>(".17.0");

                /// <summary>
                /// THDLevelUpperLimit (Control.1.18.0)
                /// level in 0.1% The THD upper level limit. A level higher than this will cause a fault condition.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> THDLevelUpperLimit => InstantiateProperty<Integer32>(".18.0");

                /// <summary>
                /// THDLevelLowerLimit (Control.1.19.0)
                /// level in 0.1% The THD lower level limit. A level lower than this will cause a fault condition.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> THDLevelLowerLimit => InstantiateProperty<Integer32>(".19.0");

                /// <summary>
                /// THDReadbackThreshold (Control.1.20.0)
                /// thresh The THD level (in 0.1%) below which no faults are called. No THD faulting if the test level is below this.
                /// </summary>
                public Configuration.SNMP.SnmpProperty<Integer32> THDReadbackThreshold => InstantiateProperty<Integer32>(".20.0");
            }

            /// <summary>
            /// Network settings. The four diagnostics blocks all sit under .3: .3.1 for the CPU
            /// link, .3.2 and .3.3 for the two audio links, and .3.4 for the primary link.
            /// </summary>
            public class NetworkMib : Configuration.SNMP.SnmpMib
            {
                /// <summary>
                /// MainInterface (Control.3.1)
                /// </summary>
                public NetworkInterfaceMib MainInterface => InstantiateMibSection<NetworkInterfaceMib>(".1");

                /// <summary>
                /// AudioMacs (Control.3.2.[1-2].0)
                /// </summary>
                public Configuration.SNMP.SnmpProperty<HexString>[] AudioMacs =>
                [
                    InstantiateProperty<HexString>(".2.1.0"),
                    InstantiateProperty<HexString>(".2.2.0")
                ];

                /// <summary>
                /// CpuLinkDiagnosticsSection (Control.3.3.1)
                /// </summary>
                public NetworkDiagnosticsMib CpuLinkDiagnosticsSection => InstantiateMibSection<NetworkDiagnosticsMib>(".3.1");

                /// <summary>
                /// NetworkAudioLinkDiagnosticsSections (Control.3.3.[2-3])
                /// These are 100mb diagnostics
                /// </summary>
                public NetworkDiagnosticsMib[] NetworkAudioLinkDiagnosticsSections =>
                [
                    InstantiateMibSection<NetworkDiagnosticsMib>(".3.2"),
                    InstantiateMibSection<NetworkDiagnosticsMib>(".3.3")
                ];

                /// <summary>
                /// PriLinkDiagnosticsSection (Control.3.3.4)
                /// These are 1Gb diagnostics
                /// </summary>
                public NetworkDiagnosticsMib PriLinkDiagnosticsSection => InstantiateMibSection<NetworkDiagnosticsMib>(".3.4");

                /// <summary>
                /// Each setting comes as a pair: the static leaves hold the configured address, and
                /// the current leaves report the address in use. Odd leaves are static, and the
                /// following even leaf is its current counterpart.
                /// </summary>
                public class NetworkInterfaceMib : Configuration.SNMP.SnmpMib
                {
                    /// <summary>
                    /// StaticIP (Control.3.1.1.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> StaticIP => InstantiateProperty<IP>(".1.0");

                    /// <summary>
                    /// CurrentIP (Control.3.1.2.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> CurrentIP => InstantiateProperty<IP>(".2.0");

                    /// <summary>
                    /// StaticSubnet (Control.3.1.3.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> StaticSubnet => InstantiateProperty<IP>(".3.0");

                    /// <summary>
                    /// CurrentSubnet (Control.3.1.4.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> CurrentSubnet => InstantiateProperty<IP>(".4.0");

                    /// <summary>
                    /// StaticGateway (Control.3.1.5.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> StaticGateway => InstantiateProperty<IP>(".5.0");

                    /// <summary>
                    /// CurrentGateway (Control.3.1.6.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<IP> CurrentGateway => InstantiateProperty<IP>(".6.0");

                    /// <summary>
                    /// MacAddress (Control.3.1.7.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<OctetString> MacAddress => InstantiateProperty<OctetString>(".7.0");
                }

                /// <summary>
                /// A single class is shared by all four links. Only the CPU link (.3.1) is
                /// documented with unicast and multicast loss leaves, so reading .4.0 or .5.0 on
                /// the other links may find no value.
                /// </summary>
                public class NetworkDiagnosticsMib : Configuration.SNMP.SnmpMib
                {
                    /// <summary>
                    /// ResetCounters (Control.3.3.1.1.0 / Control.3.3.2.1.0 / Control.3.3.3.1.0 / Control.3.3.4.1.0)
                    /// </summary>
                    public Configuration.SNMP.SnmpProperty<Integer32> ResetCounters => InstantiateProperty<Integer32>(".1.0");

                    /// <summary>
                    /// LossCount (Control.3.3.1.2.0 / Control.3.3.2.2.0 / Control.3.3.3.2.0 / Control.3.3.4.2.0)
                    /// </summary>
                    public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> LossCount => InstantiateReadOnlyProperty<Integer32>(".2.0");

                    /// <summary>
                    /// FaultSpeedCount (Control.3.3.1.3.0 / Control.3.3.2.3.0 / Control.3.3.3.3.0 / Control.3.3.4.3.0)
                    /// </summary>
                    public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> FaultSpeedCount => InstantiateReadOnlyProperty<Integer32>(".3.0");

                    /// <summary>
                    /// UnicastLossCount (Control.3.3.1.4.0)
                    /// </summary>
                    public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> UnicastLossCount => InstantiateReadOnlyProperty<Integer32>(".4.0");

                    /// <summary>
                    /// MulticastLossCount (Control.3.3.1.5.0)
                    /// </summary>
                    public Configuration.SNMP.ReadOnlySnmpProperty<Integer32> MulticastLossCount => InstantiateReadOnlyProperty<Integer32>(".5.0");
                }
            }
        }
    }
}
