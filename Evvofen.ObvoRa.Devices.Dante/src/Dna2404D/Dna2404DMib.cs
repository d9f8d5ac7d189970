/*
 * Maps a device's SNMP management tree onto nested C# classes, so callers reach each value through
 * typed properties instead of raw OID strings. Dna2404DMib roots the tree at NodeOid and exposes
 * five top-level sections. Each nested SnmpMib subclass covers one branch, and each property
 * passes a relative suffix to InstantiateMibSection, InstantiateProperty or
 * InstantiateReadOnlyProperty. Every property is expression-bodied, so each read calls the
 * Instantiate method again, and each array property builds a new array on every read. None of
 * these classes declares fields of its own, so any state lives in the SnmpMib base.
 */
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Dna2404D
{
  public class Dna2404DMib : SnmpMib
  {
    /// <summary>
    /// Root OID under the standard SNMP private-enterprise branch 1.3.6.1.4.1; the sections below
    /// are addressed relative to it through the nesting, so changing this string moves the whole
    /// tree.
    /// </summary>
    protected override string NodeOid => "1.3.6.1.4.1.24956.1.2.2";
    /// <summary>
    /// The top-level sections take suffixes .1 to .5 in declaration order. Reading any of them
    /// calls InstantiateMibSection again, so keep the result in a local when you read several of
    /// its members.
    /// </summary>
    public DspMib DspSection => InstantiateMibSection<DspMib>(".1");
    public AmbientMib AmbientSection => InstantiateMibSection<AmbientMib>(".2");
    public PagingMib PagingSection => InstantiateMibSection<PagingMib>(".3");
    public StatusMib StatusSection => InstantiateMibSection<StatusMib>(".4");
    public ControlMib ControlSection => InstantiateMibSection<ControlMib>(".5");

    public class DspMib : SnmpMib
    {
      public MonitorMib MonitorSection => InstantiateMibSection<MonitorMib>(".1");

      public class MonitorMib : SnmpMib
      {
        /// <summary>
        /// MonitorSelector is the only member of this section declared with the settable
        /// SnmpProperty type; the listen levels and the meter below use the read-only property
        /// type.
        /// </summary>
        public SnmpProperty<Integer32> MonitorSelector => InstantiateProperty<Integer32>(".1.0", null);
        public ReadOnlySnmpProperty<Integer32> MonitorListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".2.0");
        public ReadOnlySnmpProperty<Integer32> MonitorMeter => InstantiateReadOnlyProperty<Integer32>(".3.0");
        /// <summary>
        /// Monitor point n sits at suffix .(n+3).0, so point 1 is .4.0 and point 12 is .15.0. The
        /// trailing .0 is the SNMP instance suffix for a scalar object.
        /// </summary>
        public ReadOnlySnmpProperty<Integer32> MonitorPoint1ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".4.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint2ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".5.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint3ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".6.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint4ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".7.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint5ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".8.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint6ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".9.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint7ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".10.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint8ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".11.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint9ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".12.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint10ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".13.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint11ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".14.0");
        public ReadOnlySnmpProperty<Integer32> MonitorPoint12ListenLevelControl => InstantiateReadOnlyProperty<Integer32>(".15.0");
      }

      public TestMib TestSection => InstantiateMibSection<TestMib>(".2");

      public class TestMib : SnmpMib
      {
        /// <summary>
        /// Unlike MonitorSelector, TestSelector uses the read-only type, while the level and
        /// frequency below are declared settable.
        /// </summary>
        public ReadOnlySnmpProperty<Integer32> TestSelector => InstantiateReadOnlyProperty<Integer32>(".1.0");
        public SnmpProperty<Integer32> TestLevel => InstantiateProperty<Integer32>(".2.0", null);
        public SnmpProperty<Integer32> TestFrequency => InstantiateProperty<Integer32>(".3.0", null);
        /// <summary>
        /// This is the same EqBand section type that the per-channel filters use. It sits at branch
        /// .4, between the scalar entries .3.0 and .5.0.
        /// </summary>
        public EqBand TestBandPassFilter => InstantiateMibSection<EqBand>(".4");
        public ReadOnlySnmpProperty<Integer32> Testmeter => InstantiateReadOnlyProperty<Integer32>(".5.0");
        public ReadOnlySnmpProperty<FixedPoint16X16> TestDwellTime => InstantiateReadOnlyProperty<FixedPoint16X16>(".6.0");
      }

      public MiscellaneousMib MiscellaneousSection => InstantiateMibSection<MiscellaneousMib>(".3");

      public class MiscellaneousMib : SnmpMib
      {
        /// <summary>
        /// The four readbacks occupy .1.0 through .4.0, and all of them use the read-only type.
        /// </summary>
        public ReadOnlySnmpProperty<Integer32> Fan1Readback => InstantiateReadOnlyProperty<Integer32>(".1.0");
        public ReadOnlySnmpProperty<Integer32> Fan2Readback => InstantiateReadOnlyProperty<Integer32>(".2.0");
        public ReadOnlySnmpProperty<Integer32> Temp1Readback => InstantiateReadOnlyProperty<Integer32>(".3.0");
        public ReadOnlySnmpProperty<Integer32> Teamp2Readback => InstantiateReadOnlyProperty<Integer32>(".4.0");
      }

      /// <summary>
      /// Array index i maps to suffix .4.(i+1), so DspChannels[0] is .4.1 and DspChannels[3] is
      /// .4.4. A new four-element array is built on every read, so store it once before looping
      /// instead of indexing the property repeatedly.
      /// </summary>
      public DspChannelMib[] DspChannels => new[]
      {
        InstantiateMibSection<DspChannelMib>(".4.1"),
        InstantiateMibSection<DspChannelMib>(".4.2"),
        InstantiateMibSection<DspChannelMib>(".4.3"),
        InstantiateMibSection<DspChannelMib>(".4.4"),
      };

      public class DspChannelMib : SnmpMib
      {
        public SnmpProperty<Integer32> PageGain => InstantiateProperty<Integer32>(".1.0", null);
        public SnmpProperty<Integer32> BaseGain => InstantiateProperty<Integer32>(".2.0", null);
        public SnmpProperty<Integer32> Delay => InstantiateProperty<Integer32>(".3.0", null);
        public SnmpProperty<Integer32> AmbientGain => InstantiateProperty<Integer32>(".4.0", null);
        public ReadOnlySnmpProperty<Integer32> ProgramMeter => InstantiateReadOnlyProperty<Integer32>(".5.0");

        /// <summary>
        /// TestInsertSection at .6 falls between the scalar ProgramMeter (.5.0) and OutputMeter
        /// (.7.0). The suffix, not the declaration order, fixes each address.
        /// </summary>
        public TestInsertMib TestInsertSection => InstantiateMibSection<TestInsertMib>(".6");

        public class TestInsertMib : SnmpMib
        {
          public SnmpProperty<Integer32> ProgramGain => InstantiateProperty<Integer32>(".1.0", null);
          public SnmpProperty<Integer32> ToneGain => InstantiateProperty<Integer32>(".2.0", null);
        }

        public ReadOnlySnmpProperty<Integer32> OutputMeter => InstantiateReadOnlyProperty<Integer32>(".7.0");

        public ChannelProcessingMib ProcessingSection => InstantiateMibSection<ChannelProcessingMib>(".8");

        public class ChannelProcessingMib : SnmpMib
        {
          /// <summary>
          /// Eleven EqBand sections occupy .1 through .11. The low-pass filter comes first,
          /// ParametricFilter n sits at .(n+1) (so ParametricFilter9 is .10), and the high-pass
          /// filter is last.
          /// </summary>
          public EqBand LowPassFilter => InstantiateMibSection<EqBand>(".1");
          public EqBand ParametricFilter1 => InstantiateMibSection<EqBand>(".2");
          public EqBand ParametricFilter2 => InstantiateMibSection<EqBand>(".3");
          public EqBand ParametricFilter3 => InstantiateMibSection<EqBand>(".4");
          public EqBand ParametricFilter4 => InstantiateMibSection<EqBand>(".5");
          public EqBand ParametricFilter5 => InstantiateMibSection<EqBand>(".6");
          public EqBand ParametricFilter6 => InstantiateMibSection<EqBand>(".7");
          public EqBand ParametricFilter7 => InstantiateMibSection<EqBand>(".8");
          public EqBand ParametricFilter8 => InstantiateMibSection<EqBand>(".9");
          public EqBand ParametricFilter9 => InstantiateMibSection<EqBand>(".10");
          public EqBand HighPassFilter => InstantiateMibSection<EqBand>(".11");
        }
      }
    }

    public class AmbientMib : SnmpMib
    {
      public AmbientGeneralMib GeneralSection => InstantiateMibSection<AmbientGeneralMib>(".1");

      public class AmbientGeneralMib : SnmpMib
      {
        public SnmpProperty<FixedPoint16X16> ReleaseLimit => InstantiateProperty<FixedPoint16X16>(".1.0", null);
        public SnmpProperty<FixedPoint16X16> AttackWindow => InstantiateProperty<FixedPoint16X16>(".2.0", null);
        /// <summary>
        /// Array index i maps to .3.(i+1).0, so the eight readings span .3.1.0 to .3.8.0. Like the
        /// other arrays, it is rebuilt on each read.
        /// </summary>
        public SnmpProperty<FixedPoint16X16>[] SensorReadings => new[]
        {
          InstantiateProperty<FixedPoint16X16>(".3.1.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.2.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.3.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.4.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.5.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.6.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.7.0", null),
          InstantiateProperty<FixedPoint16X16>(".3.8.0", null),
        };
      }

      /// <summary>
      /// Four ambient channels occupy .2.1 to .2.4, indexed from zero in the same way as
      /// DspChannels.
      /// </summary>
      public AmbientChannel[] Channels => new[]
      {
        InstantiateMibSection<AmbientChannel>(".2.1"),
        InstantiateMibSection<AmbientChannel>(".2.2"),
        InstantiateMibSection<AmbientChannel>(".2.3"),
        InstantiateMibSection<AmbientChannel>(".2.4"),
      };

      public class AmbientChannel : SnmpMib
      {
        public SnmpProperty<Integer32> CombinedRemoteReading => InstantiateProperty<Integer32>(".1.0", null);
        public SnmpProperty<Integer32> AmbientAnalysisMode => InstantiateProperty<Integer32>(".2.0", null);
        /// <summary>
        /// Entries from .3.0 onward use FixedPoint16X16; only the first two entries of a channel
        /// are Integer32.
        /// </summary>
        public SnmpProperty<FixedPoint16X16> ScalingConstant => InstantiateProperty<FixedPoint16X16>(".3.0", null);
        public SnmpProperty<FixedPoint16X16> RemoteThreshold => InstantiateProperty<FixedPoint16X16>(".4.0", null);
        public SnmpProperty<FixedPoint16X16> MaxGain => InstantiateProperty<FixedPoint16X16>(".5.0", null);
        public SnmpProperty<FixedPoint16X16> AttackTime => InstantiateProperty<FixedPoint16X16>(".6.0", null);
        public SnmpProperty<FixedPoint16X16> ReleaseTime => InstantiateProperty<FixedPoint16X16>(".7.0", null);
        public SnmpProperty<FixedPoint16X16> CalibrationConstant => InstantiateProperty<FixedPoint16X16>(".8.0", null);
        public SnmpProperty<FixedPoint16X16> CalculatedGain => InstantiateProperty<FixedPoint16X16>(".9.0", null);
        public SnmpProperty<FixedPoint16X16> FilteredGain => InstantiateProperty<FixedPoint16X16>(".10.0", null);
      }
    }

    public class PagingMib : SnmpMib
    {
      public PagingGeneralMib GeneralSection => InstantiateMibSection<PagingGeneralMib>(".1");

      public class PagingGeneralMib : SnmpMib
      {
        public SnmpProperty<Integer32> BgmDuck => InstantiateProperty<Integer32>(".1.0", null);
        public SnmpProperty<FixedPoint16X16> BgmDuckRecoveryTime => InstantiateProperty<FixedPoint16X16>(".2.0", null);
        public SnmpProperty<Integer32> EnablePagingPowerSaveMode => InstantiateProperty<Integer32>(".3.0", null);
      }

      /// <summary>
      /// Four paging channels occupy .2.1 to .2.4. Channels[0] is .2.1, and a new array is built on
      /// each read.
      /// </summary>
      public PagingChannelMib[] Channels => new[]
      {
        InstantiateMibSection<PagingChannelMib>(".2.1"),
        InstantiateMibSection<PagingChannelMib>(".2.2"),
        InstantiateMibSection<PagingChannelMib>(".2.3"),
        InstantiateMibSection<PagingChannelMib>(".2.4"),
      };

      public class PagingChannelMib : SnmpMib
      {
        /// <summary>
        /// Level and relay entries alternate in pairs, one pair each for BGM, page and alarm,
        /// across .1.0 through .6.0.
        /// </summary>
        public SnmpProperty<Integer32> BgmLevel => InstantiateProperty<Integer32>(".1.0", null);
        public SnmpProperty<Integer32> BgmRelays => InstantiateProperty<Integer32>(".2.0", null);
        public SnmpProperty<Integer32> PageLevel => InstantiateProperty<Integer32>(".3.0", null);
        public SnmpProperty<Integer32> PageRelays => InstantiateProperty<Integer32>(".4.0", null);
        public SnmpProperty<Integer32> AlarmLevel => InstantiateProperty<Integer32>(".5.0", null);
        public SnmpProperty<Integer32> AlarmRelays => InstantiateProperty<Integer32>(".6.0", null);
      }
    }

    public class StatusMib : SnmpMib
    {
      /// <summary>
      /// OverallSystemFaults is addressed two levels deep (.1.1.0) directly on this section, with
      /// no general section class wrapping it.
      /// </summary>
      public SnmpProperty<Integer32> OverallSystemFaults => InstantiateProperty<Integer32>(".1.1.0", null);

      public ChannelStatus[] Channels => new[]
      {
        InstantiateMibSection<ChannelStatus>(".2.1"),
        InstantiateMibSection<ChannelStatus>(".2.2"),
        InstantiateMibSection<ChannelStatus>(".2.3"),
        InstantiateMibSection<ChannelStatus>(".2.4"),
      };

      public class ChannelStatus : SnmpMib
      {
        /// <summary>
        /// Suffixes jump from .1.0 to .10.0, .11.0 and .12.1. Only these entries are mapped, so any
        /// other object under a channel cannot be reached through this class.
        /// </summary>
        public SnmpProperty<Integer32> IsUsed => InstantiateProperty<Integer32>(".1.0", null);

        public SnmpProperty<FixedPoint16X16> SpeakerLineTestTolerance => InstantiateProperty<FixedPoint16X16>(".10.0", null);

        public SnmpProperty<Integer32> Faults => InstantiateProperty<Integer32>(".11.0", null);

        /// <summary>
        /// This is a single speaker-line section at .12.1, not an array. It maps .1.0 and .3.0 and
        /// has no property for .2.0.
        /// </summary>
        public SpeakerLineMib SpeakerLineSection => InstantiateMibSection<SpeakerLineMib>(".12.1");

        public class SpeakerLineMib : SnmpMib
        {
          public SnmpProperty<FixedPoint16X16> MainAmpSetValue => InstantiateProperty<FixedPoint16X16>(".1.0", null);
          public SnmpProperty<FixedPoint16X16> TestReading => InstantiateProperty<FixedPoint16X16>(".3.0", null);
        }
      }
    }

    public class ControlMib : SnmpMib
    {
      public ControlGeneralMib GeneralSection => InstantiateMibSection<ControlGeneralMib>(".1");

      public class ControlGeneralMib : SnmpMib
      {
        /// <summary>
        /// Control entries run from .1.0 to .4.0 and resume at .7.0, so no property exists for .5.0
        /// or .6.0.
        /// </summary>
        public SnmpProperty<Integer32> AutoTestInterval => InstantiateProperty<Integer32>(".1.0", null);

        public SnmpProperty<Integer32> TestMode => InstantiateProperty<Integer32>(".2.0", null);

        public SnmpProperty<Integer32> MonitorPointToListenTo => InstantiateProperty<Integer32>(".3.0", null);

        public SnmpProperty<Integer32> MonitorPointVolumeAdjustment => InstantiateProperty<Integer32>(".4.0", null);

        public SnmpProperty<Integer32> IdentifySelf => InstantiateProperty<Integer32>(".7.0", null);

        public SnmpProperty<Integer32> ClearFaults => InstantiateProperty<Integer32>(".8.0", null);

        public SnmpProperty<Integer32> ResetFrame => InstantiateProperty<Integer32>(".9.0", null);

        public SnmpProperty<Integer32> GroupNumber => InstantiateProperty<Integer32>(".10.0", null);

        public SnmpProperty<Integer32> FrameNumber => InstantiateProperty<Integer32>(".11.0", null);

        public SnmpProperty<Integer32> MakePermanent => InstantiateProperty<Integer32>(".12.0", null);

        public SnmpProperty<Integer32> MakeFactoryDefault => InstantiateProperty<Integer32>(".13.0", null);

        /// <summary>
        /// The members carry the explicit values 0, 1 and 129, so adding or reordering members
        /// never shifts the integers they convert to.
        /// </summary>
        public enum TestMethod
        {
          NoTest = 0,
          Test = 1,
          Set = 129,
        }
      }

      public NetworkMib NetworkSection => InstantiateMibSection<NetworkMib>(".2");

      public class NetworkMib : SnmpMib
      {
        public NetworkInterfaceMib MainInterface => InstantiateMibSection<NetworkInterfaceMib>(".1");

        /// <summary>
        /// The two Dante MAC entries sit at .2.1.0 and .2.2.0 and are typed as HexString, while the
        /// main interface's MacAddress uses OctetString.
        /// </summary>
        public SnmpProperty<HexString>[] DanteMacs => new[]
        {
          InstantiateProperty<HexString>(".2.1.0", null),
          InstantiateProperty<HexString>(".2.2.0", null),
        };

        /// <summary>
        /// The same NetworkDiagnosticsMib class serves four links: CPU at .3.1, the two Ultimo
        /// links at .3.2 and .3.3, and PRI at .3.4.
        /// </summary>
        public NetworkDiagnosticsMib CpuLinkDiagnosticsSection => InstantiateMibSection<NetworkDiagnosticsMib>(".3.1");

        /// <summary>
        /// Index 0 is .3.2 and index 1 is .3.3. A new array is built on each read.
        /// </summary>
        public NetworkDiagnosticsMib[] UltimoLinkDiagnosticsSections => new[]
        {
          InstantiateMibSection<NetworkDiagnosticsMib>(".3.2"),
          InstantiateMibSection<NetworkDiagnosticsMib>(".3.3"),
        };

        public NetworkDiagnosticsMib PriLinkDiagnosticsSection => InstantiateMibSection<NetworkDiagnosticsMib>(".3.4");

        public class NetworkInterfaceMib : SnmpMib
        {
          /// <summary>
          /// Static and current values alternate. The odd suffixes .1.0, .3.0 and .5.0 hold the
          /// static IP, subnet and gateway, and the even suffixes .2.0, .4.0 and .6.0 hold the
          /// current values.
          /// </summary>
          public SnmpProperty<IP> StaticIP => InstantiateProperty<IP>(".1.0", null);
          public SnmpProperty<IP> CurrentIP => InstantiateProperty<IP>(".2.0", null);
          public SnmpProperty<IP> StaticSubnet => InstantiateProperty<IP>(".3.0", null);
          public SnmpProperty<IP> CurrentSubnet => InstantiateProperty<IP>(".4.0", null);
          public SnmpProperty<IP> StaticGateway => InstantiateProperty<IP>(".5.0", null);
          public SnmpProperty<IP> CurrentGateway => InstantiateProperty<IP>(".6.0", null);
          public SnmpProperty<OctetString> MacAddress => InstantiateProperty<OctetString>(".7.0", null);
        }

        public class NetworkDiagnosticsMib : SnmpMib
        {
          /// <summary>
          /// ResetCounters is the only entry declared settable. The four loss and fault counters
          /// use the read-only type and pass an extra null argument to InstantiateReadOnlyProperty,
          /// which other read-only entries in this file do not.
          /// </summary>
          public SnmpProperty<Integer32> ResetCounters => InstantiateProperty<Integer32>(".1.0", null);
          public ReadOnlySnmpProperty<Integer32> LossCount => InstantiateReadOnlyProperty<Integer32>(".2.0", null);
          public ReadOnlySnmpProperty<Integer32> FaultSpeedCount => InstantiateReadOnlyProperty<Integer32>(".3.0", null);
          public ReadOnlySnmpProperty<Integer32> UnicastLossCount => InstantiateReadOnlyProperty<Integer32>(".4.0", null);
          public ReadOnlySnmpProperty<Integer32> MulticastLossCount => InstantiateReadOnlyProperty<Integer32>(".5.0", null);
        }
      }
    }
  }
}
