/*
 * Maps one device's SNMP object tree onto nested C# classes. The root class holds the only
 * absolute OID. Every section and property below it comes from a call to InstantiateMibSection,
 * InstantiateProperty or InstantiateReadOnlyProperty with a relative suffix that begins with a
 * dot. Callers chain getters, for example
 * DspSection.DspChannels[1].ProcessingSection.HighPassFilter, and the suffixes along that chain
 * (".1", ".6.2", ".8", ".11") identify the node. Leaf properties end in ".0", the standard SNMP
 * instance index for a scalar, while section suffixes do not. Every getter is expression-bodied,
 * so each access runs its Instantiate call again and each array getter builds a new array.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Zop1544;

/// <summary>
/// Root of the tree. Its five section getters use suffixes ".1" through ".5", one for each
/// top-level area; because every getter re-runs on access, a caller reading many values can keep a
/// section in a local variable.
/// </summary>
public class Zop1544Mib : SnmpMib
{
    /// <summary>
    /// The only absolute OID in the file and the only NodeOid override, placed under the standard
    /// private-enterprises arc 1.3.6.1.4.1. All other members here supply only relative suffixes.
    /// </summary>
    protected override string NodeOid => "1.3.6.1.4.1.24956.1.2.3";

    public DspMib DspSection
        => InstantiateMibSection<DspMib>(".1");

    public AmbientMib AmbientSection
        => InstantiateMibSection<AmbientMib>(".2");

    public PagingMib PagingSection
        => InstantiateMibSection<PagingMib>(".3");

    public StatusMib StatusSection
        => InstantiateMibSection<StatusMib>(".4");

    public ControlMib ControlSection
        => InstantiateMibSection<ControlMib>(".5");

    /// <summary>
    /// Groups the processing subsections under ".1" through ".8". The two per-channel groups use a
    /// second level, ".4.n" and ".6.n", with n running from 1 to 4.
    /// </summary>
    public class DspMib : SnmpMib
    {
        public MonitorMib MonitorSection
            => InstantiateMibSection<MonitorMib>(".1");

        public TestMib TestSection
            => InstantiateMibSection<TestMib>(".2");

        public MiscellaneousMib MiscellaneousSection
            => InstantiateMibSection<MiscellaneousMib>(".3");

        /// <summary>
        /// Element i maps to ".4.(i+1)", so index 0 is ".4.1" and index 3 is ".4.4". The order of
        /// this list is what ties an array index to an input, and its length fixes the count at
        /// four.
        /// </summary>
        public InputConditioningMib[] InputConditioningSection =>
        [
            InstantiateMibSection<InputConditioningMib>(".4.1"),
            InstantiateMibSection<InputConditioningMib>(".4.2"),
            InstantiateMibSection<InputConditioningMib>(".4.3"),
            InstantiateMibSection<InputConditioningMib>(".4.4")
        ];

        public InputSelectMib InputSelectSection
            => InstantiateMibSection<InputSelectMib>(".5");

        /// <summary>
        /// Indexed like InputConditioningSection but under ".6", so DspChannels[2] resolves through
        /// ".6.3". Another channel would need another element with the next suffix, because the
        /// length comes only from this list.
        /// </summary>
        public DspChannelMib[] DspChannels =>
        [
            InstantiateMibSection<DspChannelMib>(".6.1"),
            InstantiateMibSection<DspChannelMib>(".6.2"),
            InstantiateMibSection<DspChannelMib>(".6.3"),
            InstantiateMibSection<DspChannelMib>(".6.4")
        ];

        /// <summary>
        /// Both output-select getters return OutputSelectMib and differ only by suffix, ".7" versus
        /// ".8", so the two sections expose the same members.
        /// </summary>
        public OutputSelectMib AnalogOupOutputSelectSection
            => InstantiateMibSection<OutputSelectMib>(".7");

        public OutputSelectMib DanteOupOutputSelectSection
            => InstantiateMibSection<OutputSelectMib>(".8");

        /// <summary>
        /// MonitorSelector is the only writable member; the fourteen others are read-only. The
        /// twelve per-point levels run from ".4.0" to ".15.0", so point p uses suffix p+3: point 1
        /// is ".4.0" and point 12 is ".15.0".
        /// </summary>
        public class MonitorMib : SnmpMib
        {
            public SnmpProperty<Integer32> MonitorSelector
                => InstantiateProperty<Integer32>(".1.0");

            public ReadOnlySnmpProperty<Integer32> MonitorListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".2.0");

            public ReadOnlySnmpProperty<Integer32> MonitorMeter
                => InstantiateReadOnlyProperty<Integer32>(".3.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint1ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".4.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint2ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".5.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint3ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".6.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint4ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".7.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint5ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".8.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint6ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".9.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint7ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".10.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint8ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".11.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint9ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".12.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint10ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".13.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint11ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".14.0");

            public ReadOnlySnmpProperty<Integer32> MonitorPoint12ListenLevelControl
                => InstantiateReadOnlyProperty<Integer32>(".15.0");
        }

        /// <summary>
        /// Mixes scalar leaves with one subtree. TestBandPassFilter at ".4" is a whole EqBand
        /// section, while ".1.0"–".3.0" and ".5.0"–".6.0" are single values; TestDwellTime carries
        /// a FixedPoint16X16 rather than an Integer32.
        /// </summary>
        public class TestMib : SnmpMib
        {
            public SnmpProperty<Integer32> TestSelector
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> TestLevel
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> TestFrequency
                => InstantiateProperty<Integer32>(".3.0");

            public EqBand TestBandPassFilter
                => InstantiateMibSection<EqBand>(".4");

            public SnmpProperty<Integer32> TestMeter
                => InstantiateProperty<Integer32>(".5.0");

            public SnmpProperty<FixedPoint16X16> TestDwellTime
                => InstantiateProperty<FixedPoint16X16>(".6.0");
        }

        /// <summary>
        /// Every member is read-only. The readbacks are numbered from 5 but start at suffix ".1.0",
        /// so readback k uses ".(k-4).0"; for example, LogicInput8ReadBack is ".4.0".
        /// </summary>
        public class MiscellaneousMib : SnmpMib
        {
            public ReadOnlySnmpProperty<Integer32> LogicInput5ReadBack
                => InstantiateReadOnlyProperty<Integer32>(".1.0");

            public ReadOnlySnmpProperty<Integer32> LogicInput6ReadBack
                    => InstantiateReadOnlyProperty<Integer32>(".2.0");

            public ReadOnlySnmpProperty<Integer32> LogicInput7ReadBack
                => InstantiateReadOnlyProperty<Integer32>(".3.0");

            public ReadOnlySnmpProperty<Integer32> LogicInput8ReadBack
                => InstantiateReadOnlyProperty<Integer32>(".4.0");

            public ReadOnlySnmpProperty<Integer32> ToneLevel
                => InstantiateReadOnlyProperty<Integer32>(".5.0");

            public ReadOnlySnmpProperty<Integer32> ToneFrequency
                => InstantiateReadOnlyProperty<Integer32>(".6.0");
        }

        /// <summary>
        /// One instance serves each element of DspMib.InputConditioningSection. Gain is the single
        /// leaf at ".1.0", and the compressor and five filter sections occupy ".2" to ".7" as
        /// separate subtrees.
        /// </summary>
        public class InputConditioningMib : SnmpMib
        {
            public SnmpProperty<Integer32> Gain
                => InstantiateProperty<Integer32>(".1.0");

            public CompressorMib CompressorSection
                => InstantiateMibSection<CompressorMib>(".2");

            public EqBand HighPassFilterSection
                => InstantiateMibSection<EqBand>(".3");

            public EqBand LowPassFilterSection
                => InstantiateMibSection<EqBand>(".4");


            public EqBand Parametric1Filter1Section
                => InstantiateMibSection<EqBand>(".5");

            public EqBand Parametric1Filter2Section
                => InstantiateMibSection<EqBand>(".6");

            public EqBand Parametric1Filter3Section
                => InstantiateMibSection<EqBand>(".7");
        }

        /// <summary>
        /// Holds one shared outputs section at ".1" and four per-channel sections at ".2.1" to
        /// ".2.4"; ChannelSections[i] is ".2.(i+1)".
        /// </summary>
        public class InputSelectMib : SnmpMib
        {
            public InputSelectOutputsMib OutputsSection
                => InstantiateMibSection<InputSelectOutputsMib>(".1");

            public InputSelectChannelMib[] ChannelSections =>
            [
                InstantiateMibSection<InputSelectChannelMib>(".2.1"),
                InstantiateMibSection<InputSelectChannelMib>(".2.2"),
                InstantiateMibSection<InputSelectChannelMib>(".2.3"),
                InstantiateMibSection<InputSelectChannelMib>(".2.4")
            ];
        }

        public class InputSelectOutputsMib : SnmpMib
        {
            /// <summary>
            /// BgmMixes takes the even suffixes and PageMixes the odd ones, so zero-based mix k is
            /// ".(2k+2).0" here and ".(2k+1).0" below. For k = 2 that gives ".6.0" and ".5.0", so
            /// the same index in both arrays always lands on neighbouring suffixes.
            /// </summary>
            public SnmpProperty<Integer32>[] BgmMixes =>
            [
                InstantiateProperty<Integer32>(".2.0"),
                InstantiateProperty<Integer32>(".4.0"),
                InstantiateProperty<Integer32>(".6.0"),
                InstantiateProperty<Integer32>(".8.0")
            ];

            public SnmpProperty<Integer32>[] PageMixes =>
            [
                InstantiateProperty<Integer32>(".1.0"),
                InstantiateProperty<Integer32>(".3.0"),
                InstantiateProperty<Integer32>(".5.0"),
                InstantiateProperty<Integer32>(".7.0")
            ];
        }

        /// <summary>
        /// Its two level leaves sit one level deeper, under ".1" (".1.1.0" and ".1.2.0"), beside
        /// the ducker subtree at ".2".
        /// </summary>
        public class InputSelectChannelMib : SnmpMib
        {
            public SnmpProperty<Integer32> PageLevel
                => InstantiateProperty<Integer32>(".1.1.0");

            public SnmpProperty<Integer32> BgmLevel
                => InstantiateProperty<Integer32>(".1.2.0");

            public DuckerMib DuckerSection
                => InstantiateMibSection<DuckerMib>(".2");
        }

        /// <summary>
        /// Uses the same three suffixes, ".1.0" to ".3.0", and the same member names as
        /// CompressorMib, which adds Level at ".4.0".
        /// </summary>
        public class DuckerMib : SnmpMib
        {
            public SnmpProperty<Integer32> Rms
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> HoldMS
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> Decay
                => InstantiateProperty<Integer32>(".3.0");
        }

        /// <summary>
        /// Repeats the DuckerMib layout and adds one leaf. The two classes share no base below
        /// SnmpMib, so a change to one does not carry over to the other.
        /// </summary>
        public class CompressorMib : SnmpMib
        {
            public SnmpProperty<Integer32> Rms
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> HoldMS
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> Decay
                => InstantiateProperty<Integer32>(".3.0");

            public SnmpProperty<Integer32> Level
                => InstantiateProperty<Integer32>(".4.0");
        }

        /// <summary>
        /// The writable gains and delay use ".1.0"–".4.0". The two read-only meters at ".5.0" and
        /// ".7.0" sit on either side of the test-insert subtree at ".6", and the processing chain
        /// follows at ".8".
        /// </summary>
        public class DspChannelMib : SnmpMib
        {
            public SnmpProperty<Integer32> PageGain
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> BaseGain
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> Delay
                => InstantiateProperty<Integer32>(".3.0");

            public SnmpProperty<Integer32> AmbientGain
                => InstantiateProperty<Integer32>(".4.0");

            public ReadOnlySnmpProperty<Integer32> ProgramMeter
                => InstantiateReadOnlyProperty<Integer32>(".5.0");

            public TestInsertMib TestInsertSection
                => InstantiateMibSection<TestInsertMib>(".6");

            public ReadOnlySnmpProperty<Integer32> OutputMeter
                => InstantiateReadOnlyProperty<Integer32>(".7.0");

            public ChannelProcessingMib ProcessingSection
                => InstantiateMibSection<ChannelProcessingMib>(".8");

            /// <summary>
            /// Nested inside DspChannelMib, so its type name is DspChannelMib.TestInsertMib. It is
            /// reached through TestInsertSection at ".6" and exposes two writable gains at ".1.0"
            /// and ".2.0".
            /// </summary>
            public class TestInsertMib : SnmpMib
            {
                public SnmpProperty<Integer32> ProgramGain
                    => InstantiateProperty<Integer32>(".1.0");

                public SnmpProperty<Integer32> ToneGain
                    => InstantiateProperty<Integer32>(".2.0");
            }

            /// <summary>
            /// Eleven EqBand sections in suffix order: low-pass at ".1", parametric filter n at
            /// ".(n+1)" for n from 1 to 9, and high-pass last at ".11". InputConditioningMib puts
            /// its high-pass before its low-pass, so the two filter layouts differ.
            /// </summary>
            public class ChannelProcessingMib : SnmpMib
            {
                public EqBand LowPassFilter
                    => InstantiateMibSection<EqBand>(".1");

                public EqBand ParametricFilter1
                    => InstantiateMibSection<EqBand>(".2");

                public EqBand ParametricFilter2
                    => InstantiateMibSection<EqBand>(".3");

                public EqBand ParametricFilter3
                    => InstantiateMibSection<EqBand>(".4");

                public EqBand ParametricFilter4
                    => InstantiateMibSection<EqBand>(".5");

                public EqBand ParametricFilter5
                    => InstantiateMibSection<EqBand>(".6");

                public EqBand ParametricFilter6
                    => InstantiateMibSection<EqBand>(".7");

                public EqBand ParametricFilter7
                    => InstantiateMibSection<EqBand>(".8");

                public EqBand ParametricFilter8
                    => InstantiateMibSection<EqBand>(".9");

                public EqBand ParametricFilter9
                    => InstantiateMibSection<EqBand>(".10");

                public EqBand HighPassFilter
                    => InstantiateMibSection<EqBand>(".11");
            }
        }

        /// <summary>
        /// Output n uses ".n.0" for n from 1 to 4. The same class serves both output-select
        /// sections of DspMib.
        /// </summary>
        public class OutputSelectMib : SnmpMib
        {
            public SnmpProperty<Integer32> Output1
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> Output2
                    => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> Output3
                => InstantiateProperty<Integer32>(".3.0");

            public SnmpProperty<Integer32> Output4
                => InstantiateProperty<Integer32>(".4.0");
        }
    }

    /// <summary>
    /// General settings sit at ".1" and four channel sections at ".2.1"–".2.4", with Channels[i] at
    /// ".2.(i+1)".
    /// </summary>
    public class AmbientMib : SnmpMib
    {
        public AmbientGeneralMib GeneralSection
            => InstantiateMibSection<AmbientGeneralMib>(".1");

        public AmbientChannel[] Channels =>
        [
            InstantiateMibSection<AmbientChannel>(".2.1"),
            InstantiateMibSection<AmbientChannel>(".2.2"),
            InstantiateMibSection<AmbientChannel>(".2.3"),
            InstantiateMibSection<AmbientChannel>(".2.4")
        ];

        public class AmbientGeneralMib : SnmpMib
        {
            public SnmpProperty<FixedPoint16X16> ReleaseLimit
                => InstantiateProperty<FixedPoint16X16>(".1.0");

            public SnmpProperty<FixedPoint16X16> AttackWindow
                => InstantiateProperty<FixedPoint16X16>(".2.0");

            /// <summary>
            /// Eight writable fixed-point leaves at ".3.1.0"–".3.8.0"; SensorReadings[i] is
            /// ".3.(i+1).0", so index 7 is ".3.8.0".
            /// </summary>
            public SnmpProperty<FixedPoint16X16>[] SensorReadings =>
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
        /// Two Integer32 leaves at ".1.0" and ".2.0" are followed by eight FixedPoint16X16 leaves
        /// at ".3.0"–".10.0". Every member here is writable, including CalculatedGain and
        /// FilteredGain.
        /// </summary>
        public class AmbientChannel : SnmpMib
        {
            public SnmpProperty<Integer32> CombinedRemoteReading
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> AmbientAnalysisMode
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<FixedPoint16X16> ScalingConstant
                => InstantiateProperty<FixedPoint16X16>(".3.0");

            public SnmpProperty<FixedPoint16X16> RemoteThreshold
                => InstantiateProperty<FixedPoint16X16>(".4.0");

            public SnmpProperty<FixedPoint16X16> MaxGain
                => InstantiateProperty<FixedPoint16X16>(".5.0");

            public SnmpProperty<FixedPoint16X16> AttackTime
                => InstantiateProperty<FixedPoint16X16>(".6.0");

            public SnmpProperty<FixedPoint16X16> ReleaseTime
                => InstantiateProperty<FixedPoint16X16>(".7.0");

            public SnmpProperty<FixedPoint16X16> CalibrationConstant
                    => InstantiateProperty<FixedPoint16X16>(".8.0");

            public SnmpProperty<FixedPoint16X16> CalculatedGain
                => InstantiateProperty<FixedPoint16X16>(".9.0");

            public SnmpProperty<FixedPoint16X16> FilteredGain
                => InstantiateProperty<FixedPoint16X16>(".10.0");
        }
    }

    /// <summary>
    /// Uses the same layout as AmbientMib: general settings at ".1" and Channels[i] at ".2.(i+1)"
    /// for four channels.
    /// </summary>
    public class PagingMib : SnmpMib
    {
        public PagingGeneralMib GeneralSection
            => InstantiateMibSection<PagingGeneralMib>(".1");

        public PagingChannelMib[] Channels =>
        [
            InstantiateMibSection<PagingChannelMib>(".2.1"),
            InstantiateMibSection<PagingChannelMib>(".2.2"),
            InstantiateMibSection<PagingChannelMib>(".2.3"),
            InstantiateMibSection<PagingChannelMib>(".2.4")
        ];

        public class PagingGeneralMib : SnmpMib
        {
            public SnmpProperty<Integer32> BgmDuck
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<FixedPoint16X16> BgmDuckRecoveryTime
                => InstantiateProperty<FixedPoint16X16>(".2.0");

            public SnmpProperty<Integer32> EnablePagingPowerSaveMode
                => InstantiateProperty<Integer32>(".3.0");
        }

        /// <summary>
        /// Level and relay leaves alternate. The levels sit at ".1.0", ".3.0" and ".5.0", and each
        /// matching relay leaf sits at the next suffix.
        /// </summary>
        public class PagingChannelMib : SnmpMib
        {
            public SnmpProperty<Integer32> BgmLevel
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> BgmRelays
                => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> PageLevel
                => InstantiateProperty<Integer32>(".3.0");

            public SnmpProperty<Integer32> PageRelays
                => InstantiateProperty<Integer32>(".4.0");

            public SnmpProperty<Integer32> AlarmLevel
                => InstantiateProperty<Integer32>(".5.0");

            public SnmpProperty<Integer32> AlarmRelays
                => InstantiateProperty<Integer32>(".6.0");
        }
    }

    /// <summary>
    /// Mixes a deeper scalar, OverallSystemFaults at ".1.1.0", with a four-element section array
    /// under ".2" and an eight-element read-only array under ".3".
    /// </summary>
    public class StatusMib : SnmpMib
    {
        public SnmpProperty<Integer32> OverallSystemFaults
                => InstantiateProperty<Integer32>(".1.1.0");

        public StatusInputMib[] StatusInputTests =>
        [
            InstantiateMibSection<StatusInputMib>(".2.1"),
            InstantiateMibSection<StatusInputMib>(".2.2"),
            InstantiateMibSection<StatusInputMib>(".2.3"),
            InstantiateMibSection<StatusInputMib>(".2.4")
        ];

        /// <summary>
        /// LogicInputStatuses[i] is ".3.(i+1).0". The trailing comma after the last element is
        /// legal in a collection expression and adds no ninth entry.
        /// </summary>
        public ReadOnlySnmpProperty<Integer32>[] LogicInputStatuses =>
        [
            InstantiateReadOnlyProperty<Integer32>(".3.1.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.2.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.3.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.4.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.5.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.6.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.7.0"),
            InstantiateReadOnlyProperty<Integer32>(".3.8.0"),
        ];

        /// <summary>
        /// OutputChannel and TestTolerance at ".1.0" and ".2.0" are writable; SetValue and
        /// TestReading at ".3.0" and ".4.0" are read-only fixed-point values.
        /// </summary>
        public class StatusInputMib : SnmpMib
        {
            public SnmpProperty<Integer32> OutputChannel
                    => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<FixedPoint16X16> TestTolerance
                => InstantiateProperty<FixedPoint16X16>(".2.0");

            public ReadOnlySnmpProperty<FixedPoint16X16> SetValue
                => InstantiateReadOnlyProperty<FixedPoint16X16>(".3.0");

            public ReadOnlySnmpProperty<FixedPoint16X16> TestReading
                => InstantiateReadOnlyProperty<FixedPoint16X16>(".4.0");
        }
    }

    /// <summary>
    /// General settings sit at ".1", four supervised-input leaves at ".2.1.0"–".2.4.0" (element i
    /// at ".2.(i+1).0"), and the network subtree at ".3".
    /// </summary>
    public class ControlMib : SnmpMib
    {
        public ControlGeneralMib GeneralSection
            => InstantiateMibSection<ControlGeneralMib>(".1");

        public SnmpProperty<Integer32>[] SupervisedInputs =>
        [
            InstantiateProperty<Integer32>(".2.1.0"),
            InstantiateProperty<Integer32>(".2.2.0"),
            InstantiateProperty<Integer32>(".2.3.0"),
            InstantiateProperty<Integer32>(".2.4.0")
        ];

        public NetworkMib NetworkSection
            => InstantiateMibSection<NetworkMib>(".3");

        /// <summary>
        /// The suffixes jump from ".4.0" to ".7.0", so no member of this class addresses ".5.0" or
        /// ".6.0". All twelve properties are writable Integer32 values.
        /// </summary>
        public class ControlGeneralMib : SnmpMib
        {
            /// <summary>
            /// Names the integer values 0, 1 and 129 on an int underlying type.
            /// </summary>
            public enum TestMethod : int
            {
                NoTest = 0,
                Test = 1,
                Set = 129
            }
            public SnmpProperty<Integer32> AutoTestInterval
                => InstantiateProperty<Integer32>(".1.0");

            public SnmpProperty<Integer32> TestMode
                    => InstantiateProperty<Integer32>(".2.0");

            public SnmpProperty<Integer32> MonitorPointToListenTo
                => InstantiateProperty<Integer32>(".3.0");

            public SnmpProperty<Integer32> MonitorPointVolumeAdjustment
                => InstantiateProperty<Integer32>(".4.0");

            public SnmpProperty<Integer32> IdentifySelf
                => InstantiateProperty<Integer32>(".7.0");

            public SnmpProperty<Integer32> ClearFaults
                => InstantiateProperty<Integer32>(".8.0");

            public SnmpProperty<Integer32> ResetFrame
                => InstantiateProperty<Integer32>(".9.0");

            public SnmpProperty<Integer32> GroupNumber
                => InstantiateProperty<Integer32>(".10.0");

            public SnmpProperty<Integer32> FrameNumber
                => InstantiateProperty<Integer32>(".11.0");

            public SnmpProperty<Integer32> MakePermanent
                => InstantiateProperty<Integer32>(".12.0");

            public SnmpProperty<Integer32> MakeFactoryDefault
                => InstantiateProperty<Integer32>(".13.0");

            public SnmpProperty<Integer32> KeepTestToneOn
                => InstantiateProperty<Integer32>(".14.0");
        }

        /// <summary>
        /// Interface settings sit at ".1" and two hex-string leaves at ".2.1.0" and ".2.2.0". Four
        /// diagnostics sections share NetworkDiagnosticsMib under ".3": ".3.1" alone, ".3.2" and
        /// ".3.3" as a two-element array, then ".3.4".
        /// </summary>
        public class NetworkMib : SnmpMib
        {
            public NetworkInterfaceMib MainInterface
                => InstantiateMibSection<NetworkInterfaceMib>(".1");

            public SnmpProperty<HexString>[] DanteMacs =>
            [
                InstantiateProperty<HexString>(".2.1.0"),
                InstantiateProperty<HexString>(".2.2.0")
            ];

            public NetworkDiagnosticsMib CpuLinkDiagnosticsSection
                => InstantiateMibSection<NetworkDiagnosticsMib>(".3.1");

            /// <summary>
            /// Element i is ".3.(i+2)", offset by one from the other arrays because the section
            /// above already takes ".3.1".
            /// </summary>
            public NetworkDiagnosticsMib[] UltimoLinkDiagnosticsSections =>
            [
                InstantiateMibSection<NetworkDiagnosticsMib>(".3.2"),
                InstantiateMibSection<NetworkDiagnosticsMib>(".3.3")
            ];

            public NetworkDiagnosticsMib PriLinkDiagnosticsSection
                => InstantiateMibSection<NetworkDiagnosticsMib>(".3.4");

            /// <summary>
            /// Static and current values alternate, with static at ".1.0", ".3.0" and ".5.0" and
            /// current at the even suffix just after. All six are writable IP properties, while
            /// MacAddress at ".7.0" is an OctetString, unlike the HexString leaves in NetworkMib.
            /// </summary>
            public class NetworkInterfaceMib : SnmpMib
            {
                public SnmpProperty<IP> StaticIP
                    => InstantiateProperty<IP>(".1.0");

                public SnmpProperty<IP> CurrentIP
                    => InstantiateProperty<IP>(".2.0");

                public SnmpProperty<IP> StaticSubnet
                    => InstantiateProperty<IP>(".3.0");

                public SnmpProperty<IP> CurrentSubnet
                    => InstantiateProperty<IP>(".4.0");

                public SnmpProperty<IP> StaticGateway
                    => InstantiateProperty<IP>(".5.0");

                public SnmpProperty<IP> CurrentGateway
                    => InstantiateProperty<IP>(".6.0");

                public SnmpProperty<OctetString> MacAddress
                    => InstantiateProperty<OctetString>(".7.0");
            }

            /// <summary>
            /// ResetCounters at ".1.0" is the only writable member; the four counters at
            /// ".2.0"–".5.0" are read-only. The same class serves all four diagnostics sections of
            /// NetworkMib.
            /// </summary>
            public class NetworkDiagnosticsMib : SnmpMib
            {
                public SnmpProperty<Integer32> ResetCounters
                    => InstantiateProperty<Integer32>(".1.0");

                public ReadOnlySnmpProperty<Integer32> LossCount
                    => InstantiateReadOnlyProperty<Integer32>(".2.0");

                public ReadOnlySnmpProperty<Integer32> FaultSpeedCount
                    => InstantiateReadOnlyProperty<Integer32>(".3.0");

                public ReadOnlySnmpProperty<Integer32> UnicastLossCount
                    => InstantiateReadOnlyProperty<Integer32>(".4.0");

                public ReadOnlySnmpProperty<Integer32> MulticastLossCount
                    => InstantiateReadOnlyProperty<Integer32>(".5.0");
            }
        }
    }
}
