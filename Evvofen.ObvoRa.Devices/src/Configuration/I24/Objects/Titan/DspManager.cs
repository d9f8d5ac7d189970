using Evvofen.Garrinor.I24.Types;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Each property is bound to a device member by the MemberID attribute, whose first value
    /// groups members by class level and whose second is the member index within that level, so
    /// changing either number retargets the property.
    /// </summary>
    public class DspManager : DeviceManager
    {
        /// <summary>
        /// The class ID is what the device uses to identify this object type, so it must match the
        /// device's own class identifier.
        /// </summary>
        public override ClassIDs ID => ClassIDs.DspManager;
        /// <summary>
        /// Returns the total amount of DSP Resources (%) that is being used.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> TotalDspUsage => InstantiateReadOnlyProperty<UWORD>();
        /// <summary>
        /// Returns the total amount of DSP resources (%) that remain.
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> TotalDspRemaining => InstantiateReadOnlyProperty<UWORD>();
        /// <summary>
        /// Returns the total amount of DSP delay memory (%) currently being used.
        /// </summary>
        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> TotalDelayUsage => InstantiateReadOnlyProperty<UWORD>();
        /// <summary>
        /// Returns the total amount of DSP delay memory (%) remaining.
        /// </summary>
        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> TotalDelayRemaining => InstantiateReadOnlyProperty<UWORD>();
        /// <summary>
        /// Returns the DSP resource usage for each individual chip present in the AUI.
        /// </summary>
        [MemberID(3, 4, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DspResourceUsage => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns the unused DSP resources for each individual chip present in the AUI.
        /// </summary>
        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DspRemaining => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns the delay memory usage for each chip present in the AUI.
        /// </summary>
        [MemberID(3, 6, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DelayMemoryUsage => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns the remaining delay memory available for each chip present in the AUI.
        /// </summary>
        [MemberID(3, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DelayRemaing => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns a 32 bit long word of fault information, where the presence of a fault is indicated by the state of the approriate bit.
        /// </summary>
        [MemberID(3, 8, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> DspFaults => InstantiateReadOnlyProperty<evvofenBitSet>();
        /// <summary>
        /// <para>Returns the individual fault statuses of the following items:</para>
        /// <para>0 – Monitor Port Connection</para>
        /// <para>1 – System Clock</para>
        /// <para>2 – Serial Port Connection</para>
        /// <para>3 – Real-Time Clock Installed</para>
        /// <para>4 – Serial ROM Installed</para>
        /// <para>5 – Battery Power</para>
        /// <para>6 – PC Configuration Updated</para>
        /// <para>7 – User Interface Connected</para>
        /// <para>8 to 15 - Slot#1-8 Fault Status</para>
        /// <para>16 to 23 - Expansion Slot#1-8 Fault Status</para>
        /// <para>24 - TBUS Termination Power</para>
        /// <para>25 - Clock Primary Failure</para>
        /// <para>26 - Clock Secondary Failure</para>
        /// </summary>
        [MemberID(3, 9, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> IndDspFaultStatus => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns the DSP processing status for each DSP chip (% of 100us processing frame used).
        /// </summary>
        [MemberID(3, 10, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DspProcessingStatus => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// These properties return an array that indicates which items of a particular object type are being used in the DSP configuration.
        /// </summary>
        [MemberID(3, 11, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspMixers => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// The per-type active lists below follow the same convention as ActiveDspMixers: each
        /// returns a list marking which items of that object type are used in the current DSP
        /// configuration.
        /// </summary>
        [MemberID(3, 12, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspLimiters => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Compressors use member index 13; the indices here are the device's and must not be
        /// renumbered to close gaps.
        /// </summary>
        [MemberID(3, 13, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspCompressors => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 14, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspGates => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 15, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspDelayLines => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 16, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspFilterSets => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 17, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspGainControls => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// The integer gain control list is kept separate from the plain gain control list because
        /// it is a distinct member index on the device.
        /// </summary>
        [MemberID(3, 18, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspIntGainControl => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Zero crossing gain controls have their own member index, separate from the other gain
        /// control lists.
        /// </summary>
        [MemberID(3, 19, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspZCGainControl => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Card inputs and outputs below report physical card channels rather than DSP processing
        /// objects.
        /// </summary>
        [MemberID(3, 20, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveCardInputs => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 21, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveCardOutputs => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 22, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveADChannels => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 23, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDAChannels => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 24, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspPeakMeters => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Index 25 is skipped and envelope detectors follow at 26, so the indices are not
        /// contiguous and each must stay exactly as given.
        /// </summary>
        [MemberID(3, 26, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspEnvelopeDet => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 27, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspComparitors => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 28, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspMuteObjects => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 29, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspAmxrGates => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 30, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspPgcCalc => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 31, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspPgcProc => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 32, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspPeakDetectors => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 33, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspAbsDetectors => InstantiateReadOnlyProperty<evvofenNumberList>();
        [MemberID(3, 34, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveDspSineGenerators => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Index 35 is the last of the active-object lists; the next member jumps to 50.
        /// </summary>
        [MemberID(3, 35, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActiveRmsLevelSensors => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns the actual DSP cycle count.
        /// </summary>
        [MemberID(3, 50, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> DspActualCycleCount => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Returns a list of the asserted status flags from ‘CNetBase::CFault’ and ‘CNetBase::CFaultItem’ objects.
        /// </summary>
        [MemberID(3, 51, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> ActFaultItems => InstantiateReadOnlyProperty<evvofenNumberList>();
        /// <summary>
        /// Read only string, so the combined day, date and time can only be read here; use
        /// CurrentDate and CurrentTime to set the clock.
        /// </summary>
        [MemberID(3, 52, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> CurrentDayDateTime => InstantiateReadOnlyProperty<STRING>();
        /// <summary>
        /// <para> This property returns/sets the Titan clock’s current date.</para>
        /// <para>When querying for the date, the Titan will return a string representing the date in YYYY/MM/DD format.
        /// When setting the date, input a string representing a date in the form day, digit, slash, month, digit, slash, year, four digit year.</para>
        /// <para>Examples of valid dates:</para>
        /// <para>03/25/2021.</para>
        /// <para>03/25/21.</para>
        /// <para>3/05/2021.</para>
        /// <para>3/5/21.</para>
        /// </summary>
        [MemberID(3, 53, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDATE> CurrentDate => InstantiateProperty<evvofenDATE>();
        /// <summary>
        /// <para> Returns/Sets the Titan clock’s current time.</para>
        /// <para>When querying for the time, the Titan will return a string representing the time in hh:mm:ss format.
        /// When setting the time, input a string representing the time in the form hours, colon, minutes, colon, seconds.
        /// The hours, minutes, and seconds can be represented by either one or two digits. Positive offsets from GMT can be entered after the time using + followed by one or two digits; negative offsets can be entered after the time using - followed by one or two digits.
        /// You can use a-z or A-Z to set the time zone abbreviation.
        /// All the time zones are listed below.</para>
        /// <para> Examples:</para>
        /// <para>10:00:15 PM.</para>
        /// <para>22:00:15.</para>
        /// <para>9:5:1.</para>
        /// <para>22:00:15+06.</para>
        /// <para>22:00:15-5.</para>
        /// <para>22:00:15EST.</para>
        /// </summary>
        [MemberID(3, 54, MemberID.MemberTypes.Property)]
        public I24Property<evvofenTIME> CurrentTime => InstantiateProperty<evvofenTIME>();
        /// <summary>
        /// Sets/Returns the amount of time between checks for ‘DSP Faults’. The default is 3 seconds.
        /// </summary>
        [MemberID(3, 55, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBISEC> DspCheckInterval => InstantiateProperty<evvofenBISEC>();
        /// <summary>
        /// Sets/Returns the number of seconds that any non-zero faults must be present before reporting. Faults may be as high as 16 seconds in duration. This property must be either 0, 8 or 16 seconds.
        /// </summary>
        [MemberID(3, 56, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> DspFaultCounts => InstantiateProperty<evvofenNumberList>();
        /// <summary>
        /// Returns/Sets the DSP delay memory type allocation setting for the object. Allows you to force the allocation of delay memory to alternative chips.
        /// </summary>
        [MemberID(3, 57, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> DspDelayTypes => InstantiateProperty<evvofenBitSet>();
        /// <summary>
        /// Exposed as a raw code rather than a speed, so callers must use the device's code values,
        /// not a frequency.
        /// </summary>
        [MemberID(3, 58, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> DspClockSpeedCode => InstantiateProperty<UWORD>();
        /// <summary>
        /// Returns/sets the priority bus defional update rate in seconds. Values can range from 0.3 to 2.0.
        /// </summary>
        [MemberID(3, 59, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> PriorityBusUpdateTime => InstantiateProperty<evvofenSEC>();
        
    }

}
