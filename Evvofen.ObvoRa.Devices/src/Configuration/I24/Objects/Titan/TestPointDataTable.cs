/*
 * Describes a table of test-point records for an I24 device object. The table class exposes nine
 * typed properties tagged MemberID(4, 1) to (4, 9) and reports ClassIDs.TestPointDataTable. The
 * nested entry class holds one record's values as plain fields. BlobTable is parameterised with
 * that entry type, and each entry lists its values through Members in an order that does not
 * follow the table's MemberID numbering.
 */
using System.Collections.Generic;

using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
        public class TestPointDataTable : BlobTable<TestPointDataTable.TestPointDataEntry>
        {
            #region Enums
        /// <summary>
        /// Values 0 to 3 fit the UBYTE PointType property and entry field, but nothing here
        /// converts between this enum and that byte.
        /// </summary>
        public enum PointTypes { LogicLevel = 0, VoltageLevel, AudioVoltage, AudioCurrent };
        /// <summary>
        /// All codes fit the UWORD DeviceCode. ExternalChainBase sets only bit 15 (0x8000), well
        /// apart from codes 1 to 6, and Miscellaneous is 0, the value a new entry's DeviceCode
        /// starts with.
        /// </summary>
        public enum DeviceCodes
        {
            Miscellaneous = 0,
            AnalogIn = 0x0001,
            DigitalIn = 0x0002,
            DigitalInternal = 0x0003,
            DigitalOut = 0x0004,
            AnalogOut = 0x0005,
            AmpOut = 0x0006,
            ExternalChainBase = 0x8000,
        };

        #endregion Enums

        /// <summary>
        /// The handle goes straight to BlobTable; the constructor adds nothing.
        /// </summary>
        public TestPointDataTable(ushort handle)
            : base(handle)
        {
            }

            #region Properties

            /// <summary>
            /// Each table property is an expression body, so every read calls InstantiateProperty
            /// with that property's type, while the attribute supplies its (4, n) member pair.
            /// </summary>
            [MemberID(4, 1, MemberID.MemberTypes.Property)]
            public I24Property<UWORD> TestPointID => InstantiateProperty<UWORD>();

            [MemberID(4, 2, MemberID.MemberTypes.Property)]
            public I24Property<UWORD> ChainID => InstantiateProperty<UWORD>();

            [MemberID(4, 3, MemberID.MemberTypes.Property)]
            public I24Property<UWORD> DeviceCode => InstantiateProperty<UWORD>();

            [MemberID(4, 4, MemberID.MemberTypes.Property)]
            public I24Property<STRING> CircuitDescription => InstantiateProperty<STRING>();
            
            [MemberID(4, 5, MemberID.MemberTypes.Property)]
            public I24Property<SBYTE> MaxInputLevel => InstantiateProperty<SBYTE>();
        
            [MemberID(4, 6, MemberID.MemberTypes.Property)]
            public I24Property<evvofenDB1> ListenLevelAdj => InstantiateProperty<evvofenDB1>();
        
            [MemberID(4, 7, MemberID.MemberTypes.Property)]
            public I24Property<UBYTE> PointType => InstantiateProperty<UBYTE>();
        
            [MemberID(4, 8, MemberID.MemberTypes.Property)]
            public I24Property<aesDEV_HANDLE> CollectorDevHandle => InstantiateProperty<aesDEV_HANDLE>();
        
            [MemberID(4, 9, MemberID.MemberTypes.Property)]
            public I24Property<UWORD> CollectorInput => InstantiateProperty<UWORD>();

            public override ClassIDs ID => ClassIDs.TestPointDataTable;

            #endregion Properties

            #region Entry Class

            public class TestPointDataEntry : BlobEntry
            {
                #region Constructors

                public TestPointDataEntry():base()
                { }

                #endregion Constructors

                #region Properties

                /// <summary>
                /// Every field starts at zero or empty, so a new entry reads as DeviceCode
                /// Miscellaneous and PointType LogicLevel.
                /// </summary>
                public UWORD TestPointID = new UWORD(0);

                public UWORD ChainID = new UWORD(0);

                public UWORD DeviceCode = new UWORD(0);

                /// <summary>
                /// Built from an empty text with 24 as its second argument, the same figure
                /// TestSettingTable uses as its fixed name length.
                /// </summary>
                public STRING CircuitDescription = new STRING("",24);

                public SBYTE MaxInputLevel = new SBYTE(0);

                public evvofenDB1 ListenLevelAdj = new evvofenDB1(0.0);

                public UBYTE PointType = new UBYTE(0);

                public aesDEV_HANDLE CollectorDevHandle = new aesDEV_HANDLE(0);

                public UWORD CollectorInput = new UWORD(0);

            /// <summary>
            /// Has no matching table property; Members yields it last, after PointType.
            /// </summary>
            public UBYTE DummyData = new  UBYTE(0);

            #region Members

            public override IEnumerable<I24DataType> Members
                {
                    get
                    {
                        // The sequence is TestPointID, ChainID, DeviceCode and CircuitDescription,
                        // then CollectorDevHandle and CollectorInput (members 4,8 and 4,9) before
                        // MaxInputLevel, ListenLevelAdj and PointType (4,5 to 4,7). Reordering
                        // these lines changes the order in which an entry's values are enumerated.
                        yield return TestPointID;
                        yield return ChainID;
                        yield return DeviceCode;
                        yield return CircuitDescription;
                        yield return CollectorDevHandle;
                        yield return CollectorInput;
                        yield return MaxInputLevel;
                        yield return ListenLevelAdj;
                        yield return PointType;
                    yield return DummyData;
                }
                }

                #endregion Members

                #endregion Properties
            }

            #endregion Entry Class
        }
    }
