/*
 * Declares the query manager as a ComplexObject tied to a handle and to the QueryManager class ID.
 * Its eighteen properties carry MemberID numbers 2,0 through 2,17 with no gaps. Each getter
 * obtains its value from InstantiateProperty with the matching type. The table-ID members are
 * UBYTE, the same type as the TableID field in the AnnounceCodeTable, QueryCodeTable and
 * QueryRangeTable entries.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class QueryManager : ComplexObject
    {
        /// <summary>
        /// The handle goes to ComplexObject unchanged.
        /// </summary>
        public QueryManager(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID { get { return ClassIDs.QueryManager; } }

        /// <summary>
        /// Unlike Digital530MicStation, this class has no read-only wrapper: all eighteen members
        /// are I24Property.
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> CurrentAnnounceCode
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CurrentNotifyFlags
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> DefaultTextMsgIndex
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        /// <summary>
        /// Members 2,3 to 2,9 each hold a UBYTE table ID, one for each table kind named in the
        /// property.
        /// </summary>
        [MemberID(2, 3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> QueryPromptTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> QueryCodeTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 5, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> QueryRangeTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 6, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AnncCodeTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 7, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AnncTextTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 8, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AnncProgressTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(2, 9, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MessageTextTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        /// <summary>
        /// LockedQueryCode is a UWORD, the same type as the QueryCode field in the query-code and
        /// query-range entries.
        /// </summary>
        [MemberID(2, 10, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> LockedQueryCode
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        /// <summary>
        /// LockedTimeOut and LockTimeOut have the same UWORD type and differ only in name and
        /// MemberID number, 2,11 against 2,12. When editing, keep each attribute with its own name.
        /// </summary>
        [MemberID(2, 11, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> LockedTimeOut
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        [MemberID(2, 12, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> LockTimeOut
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        [MemberID(2, 13, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> LockState
        {
            get { return InstantiateProperty<BOOLEAN>(); }
        }

        [MemberID(2, 14, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> RequestMessageRetries
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        /// <summary>
        /// The wait between retries uses the evvofenSEC type, while the retry counts beside it are
        /// plain integers.
        /// </summary>
        [MemberID(2, 15, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> RequestMsgRetryTime
        {
            get { return InstantiateProperty<evvofenSEC>(); }
        }

        /// <summary>
        /// MessageRetryAttempts and ACSPingAttempts use UWORD, while RequestMessageRetries at 2,14
        /// uses UBYTE.
        /// </summary>
        [MemberID(2, 16, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> MessageRetryAttempts
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        [MemberID(2, 17, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ACSPingAttempts
        {
            get { return InstantiateProperty<UWORD>(); }
        }
    }
}
