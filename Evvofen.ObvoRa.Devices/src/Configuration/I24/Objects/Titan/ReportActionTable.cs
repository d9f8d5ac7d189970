/*
 * Models a table object whose rows are ReportActionTableEntry blobs and whose six table-level
 * properties sit at member level 4, indices 0 to 5. Each entry keeps the unit and sensor numbers
 * as bytes. It packs three more values into one 16-bit word: type in bits 15–14, code in bits
 * 13–10 and item in bits 9–0. Members yields the unit, then the sensor, then the packed word.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class ReportActionTable : BlobTable<ReportActionTable.ReportActionTableEntry>
    {
        public ReportActionTable(ushort handle) : base(handle)
        {

        }

        /// <summary>
        /// The getter passes the property's own name through nameof, so the lookup follows this
        /// member even if it is renamed.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> TableID
        {
            get => InstantiateProperty<UBYTE>(nameof(TableID));
        }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> SelectedUnitNumber
        {
            get => InstantiateProperty<UBYTE>(nameof(SelectedUnitNumber));
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> SelectedSensorNumber
        {
            get => InstantiateProperty<UBYTE>(nameof(SelectedSensorNumber));
        }

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> SelectedActionType
        {
            get => InstantiateProperty<UBYTE>(nameof(SelectedActionType));
        }

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> SelectedActionCode
        {
            get => InstantiateProperty<UBYTE>(nameof(SelectedActionCode));
        }

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> SelectedActionItem
        {
            get => InstantiateProperty<UWORD>(nameof(SelectedActionItem));
        }

        public override ClassIDs ID => ClassIDs.ReportActionTable;

        public class ReportActionTableEntry : BlobEntry
        {
            public UBYTE UnitNumber { get; set; } = new UBYTE(0);
            public UBYTE SensorNumber { get; set; } = new UBYTE(0);
            private UWORD _encodedActionWord = new UWORD(0);
            public UBYTE ActionType
            {
                // For the word 0x8C05, masking gives 0x8000 and shifting right by 14 gives type 2.
                get => (UBYTE)((_encodedActionWord & 0xC000) >> 14);
                set
                {
                    if ((byte)value > 3)
                        throw new System.ArgumentException("value must be between 0 and 3", nameof(value));
                    // Clears bits 15–14, then adds the shifted value; the range check keeps the
                    // value inside those two bits, so the addition acts like OR. Setting 3 on
                    // 0x0C05 gives 0x0C05 + 0xC000 = 0xCC05.
                    _encodedActionWord = (UWORD)((_encodedActionWord & ~0xC000) + ((byte)value << 14));
                }
            }
            public UBYTE ActionCode
            {
                // For the word 0x8C05, masking gives 0x0C00 and shifting right by 10 gives code 3.
                get => (UBYTE)((_encodedActionWord & 0x3C00) >> 10);
                set
                {
                    if ((byte)value > 15)
                        throw new System.ArgumentException("value must be between 0 and 15", nameof(value));
                    _encodedActionWord = (UWORD)((_encodedActionWord & ~0x3C00) + ((byte)value << 10));
                }
            }
            /// <summary>
            /// For the word 0x8C05 the item is 5. The setter clears bits 9–0 and adds the value
            /// with no range check, so the value must stay within 0–1023 to leave the code and type
            /// bits intact.
            /// </summary>
            public UWORD ActionItem { get => (UWORD)(_encodedActionWord & 0x3FF); set => _encodedActionWord.Value = (ushort)((_encodedActionWord.Value & ~0x3FF) + ((ushort)value)); }

            public override System.Collections.Generic.IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return UnitNumber;
                    yield return SensorNumber;
                    yield return _encodedActionWord;
                }
            }
        }
    }
}
