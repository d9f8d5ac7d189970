/*
 * Describes a test-manager audio object as typed members. Each member is tagged with a MemberID of
 * level 3, an index and a member type, and is built on demand by passing its own name to
 * InstantiateProperty, InstantiateReadOnlyProperty, InstantiateMethod or InstantiateEvent.
 * Writable properties hold node numbers, levels, timeouts and retry settings, while read-only ones
 * report the state of the current and last test. Indices are unique only within a member type, so
 * property, method and event each have their own index 0. Property indices skip 9, 18, 19, 21 and
 * 26–29, and method index 6 is declared after the events.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TestManager : ComplexAudioObject
    {
        public TestManager(ushort handle) : base(handle)
        {
        }

        /// <summary>
        /// Indices 0–5 are writable and use InstantiateProperty. The first two hold node numbers as
        /// words.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ExteriorMonitorInputNode
        {
            get => InstantiateProperty<UWORD>(nameof(ExteriorMonitorInputNode));
        }

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ExteriorTestInputNode
        {
            get => InstantiateProperty<UWORD>(nameof(ExteriorTestInputNode));
        }

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CurrentMonitorPointID
        {
            get => InstantiateProperty<UWORD>(nameof(CurrentMonitorPointID));
        }

        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> MinimumSetLevel
        {
            get => InstantiateProperty<evvofenDB2>(nameof(MinimumSetLevel));
        }

        [MemberID(3, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> LiveReportWindow
        {
            get => InstantiateProperty<evvofenDB2>(nameof(LiveReportWindow));
        }

        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> LiveReportTimeout
        {
            get => InstantiateProperty<UWORD>(nameof(LiveReportTimeout));
        }

        /// <summary>
        /// From index 6 through 25 every property is read-only and built through
        /// InstantiateReadOnlyProperty, so callers can only read these values through this class.
        /// </summary>
        [MemberID(3, 6, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentMonitorLevel
        {
            get => InstantiateReadOnlyProperty<evvofenDB2>(nameof(CurrentMonitorLevel));
        }

        [MemberID(3, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> CurrentMonitorUnits
        {
            get => InstantiateReadOnlyProperty<STRING>(nameof(CurrentMonitorUnits));
        }

        /// <summary>
        /// A signed byte, unlike the unsigned bytes this class uses for its other byte-sized
        /// values.
        /// </summary>
        [MemberID(3, 8, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<SBYTE> CurrentMonitorMaxLevels
        {
            get => InstantiateReadOnlyProperty<SBYTE>(nameof(CurrentMonitorMaxLevels));
        }

        /// <summary>
        /// Index 9 is skipped; the read-only sequence resumes at 10.
        /// </summary>
        [MemberID(3, 10, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> LastTestSerialNumber
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(LastTestSerialNumber));
        }

        [MemberID(3, 11, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentTestPointID
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentTestPointID));
        }

        [MemberID(3, 12, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentTestInsertID
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentTestInsertID));
        }

        [MemberID(3, 13, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> CurrentTestType
        {
            get => InstantiateReadOnlyProperty<UBYTE>(nameof(CurrentTestType));
        }

        [MemberID(3, 14, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> CurrentTestSigWaveform
        {
            get => InstantiateReadOnlyProperty<UBYTE>(nameof(CurrentTestSigWaveform));
        }

        [MemberID(3, 15, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDECADE2> CurrentTestSigFrequency
        {
            get => InstantiateReadOnlyProperty<evvofenDECADE2>(nameof(CurrentTestSigFrequency));
        }

        [MemberID(3, 16, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentTestSigLevel
        {
            get => InstantiateReadOnlyProperty<evvofenDB2>(nameof(CurrentTestSigLevel));
        }

        [MemberID(3, 17, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> LastTestResult
        {
            get => InstantiateReadOnlyProperty<UBYTE>(nameof(LastTestResult));
        }

        /// <summary>
        /// Indices 18 and 19 are skipped. This property is typed as an evvofenNumberList rather
        /// than a single scalar.
        /// </summary>
        [MemberID(3, 20, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenNumberList> TestResultRecords
        {
            get => InstantiateReadOnlyProperty<evvofenNumberList>(nameof(TestResultRecords));
        }

        /// <summary>
        /// Index 21 is skipped before this property.
        /// </summary>
        [MemberID(3, 22, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentTestSeqNumber
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentTestSeqNumber));
        }

        /// <summary>
        /// The only member in this class typed as aesOBJECT_ADDR.
        /// </summary>
        [MemberID(3, 23, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<aesOBJECT_ADDR> CurrentTestInitiator
        {
            get => InstantiateReadOnlyProperty<aesOBJECT_ADDR>(nameof(CurrentTestInitiator));
        }

        [MemberID(3, 24, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentPassCount
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentPassCount));
        }

        [MemberID(3, 25, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentFaultCount
        {
            get => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentFaultCount));
        }

        /// <summary>
        /// Writable properties resume at index 30 after the gap from 26 to 29. These three hold a
        /// retry count as a byte, a retry time in evvofenSEC and a ratio in evvofenRATIO1.
        /// </summary>
        [MemberID(3, 30, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ExtDevMsgRetries
        {
            get => InstantiateProperty<UBYTE>(nameof(ExtDevMsgRetries));
        }

        [MemberID(3, 31, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> ExtDevMsgRetryTime
        {
            get => InstantiateProperty<evvofenSEC>(nameof(ExtDevMsgRetryTime));
        }

        [MemberID(3, 32, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO1> BandStopToPassRatio
        {
            get => InstantiateProperty<evvofenRATIO1>(nameof(BandStopToPassRatio));
        }

        /// <summary>
        /// Methods have their own index sequence starting at 0; MemberTypes.Method keeps this index
        /// 0 distinct from property 3,0 and event 3,0. Here nameof yields the type's own name,
        /// whereas the other method properties add a Method suffix.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public StopTestMethod StopTestMethod
        {
            get => InstantiateMethod<StopTestMethod>(nameof(StopTestMethod));
        }

        /// <summary>
        /// Each method property returns its own method type, built by InstantiateMethod with the
        /// property name as the key.
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Method)]
        public SequenceTest SequenceTestMethod
        {
            get => InstantiateMethod<SequenceTest>(nameof(SequenceTestMethod));
        }

        [MemberID(3, 2, MemberID.MemberTypes.Method)]
        public CircuitTest CircuitTestMethod
        {
            get => InstantiateMethod<CircuitTest>(nameof(CircuitTestMethod));
        }

        [MemberID(3, 3, MemberID.MemberTypes.Method)]
        public ReadTests ReadTestsMethod
        {
            get => InstantiateMethod<ReadTests>(nameof(ReadTestsMethod));
        }

        [MemberID(3, 4, MemberID.MemberTypes.Method)]
        public ReadTestResults ReadTestResultsMethod
        {
            get => InstantiateMethod<ReadTestResults>(nameof(ReadTestResultsMethod));
        }

        [MemberID(3, 5, MemberID.MemberTypes.Method)]
        public FlushTestResults FlushTestResultsMethod
        {
            get => InstantiateMethod<FlushTestResults>(nameof(FlushTestResultsMethod));
        }

        /// <summary>
        /// Events form a third index sequence from 0 and are built through InstantiateEvent.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Event)]
        public LiveTestReportEvent LiveTestReportEvent
        {
            get => InstantiateEvent<LiveTestReportEvent>(nameof(LiveTestReportEvent));
        }

        [MemberID(3, 1, MemberID.MemberTypes.Event)]
        public TestCompleteReportEvent TestCompleteReportEvent
        {
            get => InstantiateEvent<TestCompleteReportEvent>(nameof(TestCompleteReportEvent));
        }

        /// <summary>
        /// Method index 6 continues the method sequence after 5 even though it is declared after
        /// the events, so declaration order does not set the indices.
        /// </summary>
        [MemberID(3, 6, MemberID.MemberTypes.Method)]
        public ExternalTestStatus ExternalTestStatusMethod
        {
            get => InstantiateMethod<ExternalTestStatus>(nameof(ExternalTestStatusMethod));
        }
    }
}
