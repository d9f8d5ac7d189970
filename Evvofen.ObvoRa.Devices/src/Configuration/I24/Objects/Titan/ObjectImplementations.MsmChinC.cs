/*
 * Describes device configuration objects for the I24 layer as typed wrappers. Each class binds its
 * properties and methods to member numbers through MemberID attributes and reports a ClassIDs
 * value through ID. The three BlobTable subclasses also nest an entry class. Each entry holds one
 * row's values as public fields and lists them through Members in a fixed order.
 * ComplexAudioObject and CobranetInterface have no entry rows. They only expose single properties
 * and methods of one object, identified by the handle passed to their constructor.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Table of chain rows, typed by CircuitChainDataEntry. Its own properties, numbered 4,1 to
    /// 4,3, carry the same names and value types as the entry's fields.
    /// </summary>
    public class CircuitChainDataTable : BlobTable<CircuitChainDataTable.CircuitChainDataEntry>
    {
        /// <summary>
        /// The handle goes straight to BlobTable and is the only state this class adds at
        /// construction.
        /// </summary>
        public CircuitChainDataTable(ushort handle) : base(handle) { }

        /// <summary>
        /// Each getter calls InstantiateProperty with the member's name on every access. The string
        /// must match the property name exactly, as it does throughout this file.
        /// </summary>
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ChainID => InstantiateProperty<UWORD>("ChainID");

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<STRING> ChainName => InstantiateProperty<STRING>("ChainName");

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> TestInsertObjHandle => InstantiateProperty<aesOBJ_HANDLE>("TestInsertObjHandle");

        /// <summary>
        /// One row of the chain table. New rows start as ID 0, an empty name and object handle 0
        /// until the fields are assigned.
        /// </summary>
        public class CircuitChainDataEntry : BlobEntry
        {
            /// <summary>
            /// Yields the row's fields in this order. Whatever walks Members sees ChainID, then
            /// ChainName, then TestInsertObjHandle, so changing the order changes what it sees.
            /// </summary>
            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return ChainID;
                    yield return ChainName;
                    yield return TestInsertObjHandle;
                }
            }

            /// <summary>
            /// Fields are public and mutable. Replacing one with a new instance is picked up by
            /// Members on its next enumeration, because the iterator reads the field each time.
            /// </summary>
            public UWORD ChainID = new UWORD(0);
            public STRING ChainName = new STRING("");
            public aesOBJ_HANDLE TestInsertObjHandle = new aesOBJ_HANDLE(0);
        }

        /// <summary>
        /// The class identifier this table reports through the overridden ID.
        /// </summary>
        public override ClassIDs ID => ClassIDs.CircuitChainDataTable;
    }

    /// <summary>
    /// Table of control output rows. The property numbers 4,1 to 4,5 follow the same order in which
    /// ControlOutputTableEntry yields its fields.
    /// </summary>
    public class ControlOutputTable : BlobTable<ControlOutputTable.ControlOutputTableEntry>
    {
        public ControlOutputTable(ushort handle) : base(handle) { }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> TestSeqNumber => InstantiateProperty<UWORD>("TestSeqNumber");

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ActionCode => InstantiateProperty<UBYTE>("ActionCode");

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ExternalDevFlag => InstantiateProperty<BOOLEAN>("ExternalDevFlag");

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> RatRecDevHandle => InstantiateProperty<UWORD>("RatRecDevHandle");

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ItemNumber => InstantiateProperty<UWORD>("ItemNumber");

        /// <summary>
        /// One control output row. All five fields start at zero or false.
        /// </summary>
        public class ControlOutputTableEntry : BlobEntry
        {
            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return TestSeqNumber;
                    yield return ActionCode;
                    yield return ExternalDevFlag;
                    yield return RatRecDevHandle;
                    yield return ItemNumber;
                }
            }

            public UWORD TestSeqNumber = new UWORD(0);
            public UBYTE ActionCode = new UBYTE(0);
            public BOOLEAN ExternalDevFlag = new BOOLEAN(false);
            public UWORD RatRecDevHandle = new UWORD(0);
            public UWORD ItemNumber = new UWORD(0);
        }

        /// <summary>
        /// This table reports ClassIDs.ControlOutputDataTable, not a member spelled like the class
        /// name. Any lookup by ClassIDs must use that value.
        /// </summary>
        public override ClassIDs ID => ClassIDs.ControlOutputDataTable;
    }

    /// <summary>
    /// Table of scheduled test rows. It declares eight properties, numbered 4,1 to 4,8, which match
    /// AutoTestScheduleEntry's eight fields by name and type.
    /// </summary>
    public class AutoTestScheduleTable : BlobTable<AutoTestScheduleTable.AutoTestScheduleEntry>
    {
        public AutoTestScheduleTable(ushort handle) : base(handle) { }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> TestSeqNumber => InstantiateProperty<UWORD>("TestSeqNumber");

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<STRING> TestSeqName => InstantiateProperty<STRING>("TestSeqName");

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> EnableFlag => InstantiateProperty<BOOLEAN>("EnableFlag");

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> TestMode => InstantiateProperty<UWORD>("TestMode");

        /// <summary>
        /// StartTime, StopTime and TestInterval all use evvofenBISEC, both here and in the entry.
        /// </summary>
        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBISEC> StartTime => InstantiateProperty<evvofenBISEC>("StartTime");

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBISEC> StopTime => InstantiateProperty<evvofenBISEC>("StopTime");

        [MemberID(4, 7, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBISEC> TestInterval => InstantiateProperty<evvofenBISEC>("TestInterval");

        /// <summary>
        /// DaysOfWeek is numbered 4,8 here, but AutoTestScheduleEntry.Members yields it fourth. The
        /// entry's order does not follow these numbers.
        /// </summary>
        [MemberID(4, 8, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DaysOfWeek => InstantiateProperty<UBYTE>("DaysOfWeek");

        /// <summary>
        /// One schedule row. Unlike the other entries, it keeps its name behind a property that
        /// forces the stored STRING to a fixed length.
        /// </summary>
        public class AutoTestScheduleEntry : BlobEntry
        {
            /// <summary>
            /// Fixed size of the name, used both for the initial value and by the setter's length
            /// check and padding.
            /// </summary>
            private const int TestNameFixedLength = 24;

            public UWORD TestSeqNumber = new UWORD(0);
            /// <summary>
            /// Starts as an empty string created with the fixed length of 24, so a new row already
            /// holds a name of the required length.
            /// </summary>
            private STRING testSeqName = new STRING("", TestNameFixedLength);
            /// <summary>
            /// Reading returns the stored instance. Writing may store a new STRING built from the
            /// value rather than the value itself.
            /// </summary>
            public STRING TestSeqName
            {
                get
                {
                    return testSeqName;
                }
                set
                {
                    // The check compares ByteLength, not character count, with 24. A null value
                    // throws here, because ByteLength is read before anything else.
                    if (value.ByteLength != TestNameFixedLength)
                    {
                        // Pads the text on the right with spaces to 24 characters, then cuts it to
                        // 24. For example, "Lamp" (4 characters) becomes "Lamp" plus 20 spaces. A
                        // 30-character name keeps only its first 24 characters. The result is
                        // built with length 24.
                        testSeqName = new STRING(value.ToString().PadRight(TestNameFixedLength).Substring(0, TestNameFixedLength), TestNameFixedLength);
                    }
                    else
                    {
                        // A value whose ByteLength is already 24 is stored as given, with no copy
                        // and no trimming.
                        testSeqName = value;
                    }
                }
            }
            public BOOLEAN EnableFlag = new BOOLEAN(false);
            public UBYTE DaysOfWeek = new UBYTE(0);
            public UWORD TestMode = new UWORD(0);
            public evvofenBISEC StartTime = new evvofenBISEC(0);
            public evvofenBISEC StopTime = new evvofenBISEC(0);
            public evvofenBISEC TestInterval = new evvofenBISEC(0);

            /// <summary>
            /// Yields TestSeqName through its property, so enumeration always returns the current,
            /// already normalised name.
            /// </summary>
            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return TestSeqNumber;
                    yield return TestSeqName;
                    yield return EnableFlag;
                    yield return DaysOfWeek;
                    yield return TestMode;
                    yield return StartTime;
                    yield return StopTime;
                    yield return TestInterval;
                }
            }
        }

        /// <summary>
        /// The class identifier this schedule table reports.
        /// </summary>
        public override ClassIDs ID => ClassIDs.AutoTestScheduleTable;
    }

    /// <summary>
    /// An audio object with input and output counts and a DSP number. It derives from ComplexObject
    /// rather than BlobTable, so it has no entry type.
    /// </summary>
    public class ComplexAudioObject : ComplexObject
    {
        public ComplexAudioObject(ushort handle) : base(handle) { }

        /// <summary>
        /// The two counts are read-only and are created through InstantiateReadOnlyProperty.
        /// DspNumber, numbered 2,20, is the only writable member here.
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> NumberOfInputs => InstantiateReadOnlyProperty<UWORD>("NumberOfInputs");

        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> NumberOfOutputs => InstantiateReadOnlyProperty<UWORD>("NumberOfOutputs");

        /// <summary>
        /// Number 2,20 leaves a gap after 2,1. Numbers in between have no property in this class.
        /// </summary>
        [MemberID(2, 20, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DspNumber => InstantiateProperty<UBYTE>("DspNumber");
    }

    /// <summary>
    /// A network audio interface object that derives directly from I24Object. It exposes status
    /// counters, channel bit sets, error and retry settings and three connection methods. Status
    /// and channel vectors are read-only, while maps, loopback lists, error reset settings, retry
    /// settings and processor mode are writable.
    /// </summary>
    public class CobranetInterface : I24Object
    {
        public CobranetInterface(ushort handle) : base(handle) { }
        /// <summary>
        /// Property numbers in group 3 run from 0 to 38. Numbers 3, 4, 10, 34 and 35 are not
        /// declared here.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> FirmwareDescription => InstantiateReadOnlyProperty<STRING>("FirmwareDescription");

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> SnmpObjectID => InstantiateReadOnlyProperty<STRING>("SnmpObjectID");

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> InterfaceID => InstantiateProperty<UBYTE>("InterfaceID");

        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ConductorPriority => InstantiateProperty<UBYTE>("ConductorPriority");

        [MemberID(3, 6, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ConductorStatus => InstantiateReadOnlyProperty<ULWORD>("ConductorStatus");

        [MemberID(3, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> AllowedChannels => InstantiateReadOnlyProperty<ULWORD>("AllowedChannels");

        [MemberID(3, 8, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ActiveReceiveChannels => InstantiateReadOnlyProperty<ULWORD>("ActiveReceiveChannels");

        [MemberID(3, 9, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ActiveTransmitChannels => InstantiateReadOnlyProperty<ULWORD>("ActiveTransmitChannels");

        /// <summary>
        /// The five channel vectors from 3,11 to 3,15 are evvofenBitSet values and read-only. The
        /// two loopback lists at 3,18 and 3,19 use the same type but are writable.
        /// </summary>
        [MemberID(3, 11, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> ReceivechannelEnabledVector => InstantiateReadOnlyProperty<evvofenBitSet>("ReceivechannelEnabledVector");

        [MemberID(3, 12, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> ReceiveChannelActiveVector => InstantiateReadOnlyProperty<evvofenBitSet>("ReceiveChannelActiveVector");

        [MemberID(3, 13, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> ReceiveChannelAvailableVector => InstantiateReadOnlyProperty<evvofenBitSet>("ReceiveChannelAvailableVector");

        [MemberID(3, 14, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> TransmitChannelEnabledVector => InstantiateReadOnlyProperty<evvofenBitSet>("TransmitChannelEnabledVector");

        [MemberID(3, 15, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenBitSet> TransmitChannelReqReceiversArray => InstantiateReadOnlyProperty<evvofenBitSet>("TransmitChannelReqReceiversArray");

        [MemberID(3, 16, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AudioOutputMapID => InstantiateProperty<UBYTE>("AudioOutputMapID");

        [MemberID(3, 17, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AudioRoutingMapID => InstantiateProperty<UBYTE>("AudioRoutingMapID");

        [MemberID(3, 18, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> LoopbackChanSourceList => InstantiateProperty<evvofenBitSet>("LoopbackChanSourceList");

        [MemberID(3, 19, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> LoopbackChanDestList => InstantiateProperty<evvofenBitSet>("LoopbackChanDestList");

        [MemberID(3, 20, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UDWORD> SystemUpTimer => InstantiateReadOnlyProperty<UDWORD>("SystemUpTimer");

        [MemberID(3, 21, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ErrorIndicators => InstantiateReadOnlyProperty<ULWORD>("ErrorIndicators");

        [MemberID(3, 22, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> ErrorCode => InstantiateReadOnlyProperty<UBYTE>("ErrorCode");

        [MemberID(3, 23, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ErrorCount => InstantiateReadOnlyProperty<ULWORD>("ErrorCount");

        [MemberID(3, 24, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> ErrorDisplay => InstantiateReadOnlyProperty<ULWORD>("ErrorDisplay");

        [MemberID(3, 25, MemberID.MemberTypes.Property)]
        public I24Property<UDWORD> LastErrorIndicators => InstantiateProperty<UDWORD>("LastErrorIndicators");

        [MemberID(3, 26, MemberID.MemberTypes.Property)]
        public I24Property<UDWORD> LastErrorCode => InstantiateProperty<UDWORD>("LastErrorCode");

        [MemberID(3, 27, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ErrorResetCount => InstantiateProperty<UWORD>("ErrorResetCount");

        [MemberID(3, 28, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ErrorResetTimeLimit => InstantiateProperty<UWORD>("ErrorResetTimeLimit");

        [MemberID(3, 29, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ErrorResetCountLimit => InstantiateProperty<UWORD>("ErrorResetCountLimit");

        [MemberID(3, 30, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> ErrorResetCriteria => InstantiateProperty<evvofenBitSet>("ErrorResetCriteria");

        [MemberID(3, 31, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> RcvrRsrvRetryPeriod => InstantiateProperty<evvofenSEC>("RcvrRsrvRetryPeriod");

        [MemberID(3, 32, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> RcvrRsrvRetryCount => InstantiateProperty<UWORD>("RcvrRsrvRetryCount");

        [MemberID(3, 33, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> RcvrRsrvRetryTimeouts => InstantiateProperty<UWORD>("RcvrRsrvRetryTimeouts");

        [MemberID(3, 36, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ProcessorMode => InstantiateProperty<UBYTE>("ProcessorMode");

        [MemberID(3, 37, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UDWORD> ProcessorStatus => InstantiateReadOnlyProperty<UDWORD>("ProcessorStatus");

        [MemberID(3, 38, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UDWORD> ProcessorFreeCycles => InstantiateReadOnlyProperty<UDWORD>("ProcessorFreeCycles");

        /// <summary>
        /// Method numbers 3,0 to 3,2 repeat the numbers of the first three properties. They are
        /// kept apart only by MemberTypes.Method in the attribute, so that flag must stay with
        /// these entries.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public ResetAllConnection ResetAllConnectionMethod => InstantiateMethod<ResetAllConnection>("ResetAllConnectionMethod");

        [MemberID(3, 1, MemberID.MemberTypes.Method)]
        public SetInputConnection SetInputConnectionMethod => InstantiateMethod<SetInputConnection>("SetInputConnectionMethod");

        [MemberID(3, 2, MemberID.MemberTypes.Method)]
        public SetOutputConnection SetOutputConnectionMethod => InstantiateMethod<SetOutputConnection>("SetOutputConnectionMethod");

        /// <summary>
        /// The class identifier this interface object reports through ID.
        /// </summary>
        public override ClassIDs ID => ClassIDs.CobranetInterface;
    }

}
