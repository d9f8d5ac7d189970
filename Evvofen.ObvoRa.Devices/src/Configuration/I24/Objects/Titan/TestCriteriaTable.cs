/*
 * Models a table object whose rows are TestCriteriaEntry blobs. Its table-level properties sit at
 * member level 4, indices 1 through 6, and carry the same names and types as the entry's fields.
 * Each entry holds three words, two bytes and one evvofenDB2 value, all starting at zero.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class TestCriteriaTable : BlobTable<TestCriteriaTable.TestCriteriaEntry>
    {
        public TestCriteriaTable(ushort handle) : base(handle)
        {

        }

        /// <summary>
        /// Indexing on this class starts at 1; no property uses index 0.
        /// </summary>
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> SeqNumber
        {
            get => InstantiateProperty<UWORD>(nameof(SeqNumber));
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> PointID
        {
            get => InstantiateProperty<UWORD>(nameof(PointID));
        }

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> SettingsCode
        {
            get => InstantiateProperty<UWORD>(nameof(SettingsCode));
        }

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> PlusThreshold 
        {
            get => InstantiateProperty<UBYTE>(nameof(PlusThreshold));
        }

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MinusThreshold
        {
            get => InstantiateProperty<UBYTE>(nameof(MinusThreshold));
        }

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> SetLevel
        {
            get => InstantiateProperty<evvofenDB2>(nameof(SetLevel));
        }

        public override ClassIDs ID => ClassIDs.TestCriteriaTable;

        /// <summary>
        /// Unlike ReportActionTableEntry, this entry exposes plain public fields with no packing,
        /// so each value maps one-to-one onto an item in Members.
        /// </summary>
        public class TestCriteriaEntry : BlobEntry
        {
            public UWORD SeqNumber = new UWORD(0);
            public UWORD PointID = new UWORD(0);
            public UWORD SettingsCode = new UWORD(0);
            public UBYTE PlusThreshold = new UBYTE(0);
            public UBYTE MinusThreshold = new UBYTE(0);
            public evvofenDB2 SetLevel = new evvofenDB2(0);

            /// <summary>
            /// Yields the six fields in declaration order. This is the only list of the entry's
            /// values, so a new or moved field must be placed here too, in the intended position.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return SeqNumber;
                    yield return PointID;
                    yield return SettingsCode;
                    yield return PlusThreshold;
                    yield return MinusThreshold;
                    yield return SetLevel;
                }
            }
        }
    }
}
