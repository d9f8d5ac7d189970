/*
 * Describes a table of test settings for an I24 device object. The table exposes nine typed
 * properties tagged MemberID(4, 1) to (4, 9) and reports ClassIDs.TestSettingsTable. The nested
 * entry class holds one setting's values as auto-properties and enumerates them through Members in
 * that same 1-to-9 order. Only the test name is reshaped on assignment, to a STRING of fixed
 * length 24.
 */
using System.Collections.Generic;

using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TestSettingTable : BlobTable<TestSettingTable.TestSettingEntry>
    {
        #region Constructors

        /// <summary>
        /// The handle is passed unchanged to BlobTable.
        /// </summary>
        public TestSettingTable(ushort handle)
            : base(handle)
        { }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Every read calls InstantiateProperty for the declared type, and the attribute gives the
        /// (4, n) member pair.
        /// </summary>
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> TestSettingsCode => InstantiateProperty<UWORD>();

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<STRING> TestName => InstantiateProperty<STRING>();

        /// <summary>
        /// The table declares TestType and SigGenWaveform as UBYTE, while the entry holds both as
        /// UWORD.
        /// </summary>
        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> TestType => InstantiateProperty<UBYTE>();

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SigGenWaveform => InstantiateProperty<UBYTE>();

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDECADE2> SigGenFrequency => InstantiateProperty<evvofenDECADE2>();

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> SigGenLevel => InstantiateProperty<evvofenDB2>();

        [MemberID(4, 7, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> SetupTime => InstantiateProperty<evvofenSEC>();

        [MemberID(4, 8, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> DwellTime => InstantiateProperty<evvofenSEC>();

        [MemberID(4, 9, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBANDWIDTH2> FilterBandwidth => InstantiateProperty<evvofenBANDWIDTH2>();

        public override ClassIDs ID => ClassIDs.TestSettingsTable;

        #endregion Properties

        #region Entry Class

        public class TestSettingEntry : BlobEntry
        {
            #region Constructors

            public TestSettingEntry() : base() { }

            #endregion Constructors

            #region Properties

            /// <summary>
            /// Shared by the field initialiser and the TestName setter, so the stored name is built
            /// with this length on both paths.
            /// </summary>
            const int TestNameFixedLength = 24;
            
            public UWORD TestSettingsCode { get; set; } = new UWORD(0);
            
            /// <summary>
            /// Backing field that lets the setter reshape incoming names; it starts as an empty
            /// STRING of length 24.
            /// </summary>
            STRING testName = new STRING(string.Empty, TestNameFixedLength);

            public STRING TestName
            {
                get { return testName; }
                set
                {
                    // A value whose ByteLength is already 24 is kept as is, and any other is
                    // rebuilt. PadRight adds spaces up to 24 characters and Substring keeps the
                    // first 24, so "Sweep" becomes "Sweep" plus 19 spaces and a 30-character name
                    // loses its last 6. A null value throws when ByteLength is read.
                    if (value.ByteLength != TestNameFixedLength)
                    {
                        testName = new STRING(value.ToString().PadRight(TestNameFixedLength).Substring(0, TestNameFixedLength), TestNameFixedLength);
                    }
                    else
                        testName = value;
                }
            }

            /// <summary>
            /// New entries start with every numeric value at zero and the name empty.
            /// </summary>
            public UWORD TestType { get; set; } = new UWORD(0);

            public UWORD SigGenWaveform { get; set; } = new UWORD(0);

            public evvofenDECADE2 SigGenFrequency { get; set; } = new evvofenDECADE2(0.0);

            public evvofenDB2 SigGenLevel { get; set; } = new evvofenDB2(0.0);

            public evvofenSEC SetupTime { get; set; } = new evvofenSEC(0.0);

            public evvofenSEC DwellTime { get; set; } = new evvofenSEC(0.0);

            public evvofenBANDWIDTH2 FilterBandwidth { get; set; } = new evvofenBANDWIDTH2(0.0);

            #region Members

            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    // Order matches members 4,1 to 4,9 on the table. TestName is yielded through
                    // its property, so the reshaped 24-length value is what gets enumerated.
                    yield return TestSettingsCode;
                    yield return TestName;
                    yield return TestType;
                    yield return SigGenWaveform;
                    yield return SigGenFrequency;
                    yield return SigGenLevel;
                    yield return SetupTime;
                    yield return DwellTime;
                    yield return FilterBandwidth;
                }
            }

            #endregion Members

            #endregion Properties
        }

        #endregion Entry Class
    }
}
