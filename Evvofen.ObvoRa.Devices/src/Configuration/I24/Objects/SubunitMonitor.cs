/*
 * Models a complex object that monitors the subunits attached to a node. Every setting and reading
 * is a property tagged with a member ID in group 2. The properties whose names start with Cards
 * carry evvofenNumberList values. The limits, masks, counters and timings after them are single
 * UBYTE, UWORD or evvofenSEC values. All of them are writable I24Property members created through
 * InstantiateProperty with the property's own name. The nested SubunitTypes enumeration gives
 * names to byte codes for subunit kinds.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// A complex object used to monitor subunits connected to a node
    /// </summary>
    public class SubunitMonitor : ComplexObject
    {
        /// <summary>
        /// Constructor accepting an I24 SubunitMonitor Object's handle
        /// </summary>
        public SubunitMonitor(ushort handle) : base(handle)
        { }

        #region Properties

        /// <summary>
        /// Member IDs 2,1 through 2,8 all hold evvofenNumberList values, so each of these
        /// properties reads or writes a whole list at once rather than a single entry.
        /// </summary>
        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsType => InstantiateProperty<evvofenNumberList>(nameof(CardsType));

        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsDeviceStatus => InstantiateProperty<evvofenNumberList>(nameof(CardsDeviceStatus));

        [MemberID(2, 3, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsActualDeviceHandle => InstantiateProperty<evvofenNumberList>(nameof(CardsActualDeviceHandle));

        [MemberID(2, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsActualDeviceClass => InstantiateProperty<evvofenNumberList>(nameof(CardsActualDeviceClass));

        [MemberID(2, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsInitializationStatus => InstantiateProperty<evvofenNumberList>(nameof(CardsInitializationStatus));

        [MemberID(2, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsResetCount => InstantiateProperty<evvofenNumberList>(nameof(CardsResetCount));

        [MemberID(2, 7, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsSoftResetCount => InstantiateProperty<evvofenNumberList>(nameof(CardsSoftResetCount));

        [MemberID(2, 8, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> CardsCanBusResetCount => InstantiateProperty<evvofenNumberList>(nameof(CardsCanBusResetCount));

        /// <summary>
        /// This UBYTE limit, like SoftResetLimit and CanBusResetLimit below, can only hold values
        /// from 0 to 255.
        /// </summary>
        [MemberID(2, 10, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> PingFaultLimit => InstantiateProperty<UBYTE>(nameof(PingFaultLimit));

        /// <summary>
        /// Interval, timeout, report interval and broadcast delay all use the evvofenSEC type.
        /// </summary>
        [MemberID(2, 11, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> PingInterval => InstantiateProperty<evvofenSEC>(nameof(PingInterval));

        [MemberID(2, 12, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> PingTimeout => InstantiateProperty<evvofenSEC>(nameof(PingTimeout));

        [MemberID(2, 13, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> ReportAllInterval => InstantiateProperty<evvofenSEC>(nameof(ReportAllInterval));

        [MemberID(2, 14, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SoftResetLimit => InstantiateProperty<UBYTE>(nameof(SoftResetLimit));

        [MemberID(2, 15, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> CanBusResetLimit => InstantiateProperty<UBYTE>(nameof(CanBusResetLimit));

        /// <summary>
        /// This value and CardFaultStatusMask below are 16-bit UWORD values, ranging from 0 to
        /// 65535.
        /// </summary>
        [MemberID(2, 16, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CardWarnStatusMark => InstantiateProperty<UWORD>(nameof(CardWarnStatusMark));

        [MemberID(2, 17, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CardFaultStatusMask => InstantiateProperty<UWORD>(nameof(CardFaultStatusMask));

        [MemberID(2, 18, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> FrameResetCount => InstantiateProperty<UWORD>(nameof(FrameResetCount));

        [MemberID(2, 19, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> FrameResetLimit => InstantiateProperty<UWORD>(nameof(FrameResetLimit));

        [MemberID(2, 20, MemberID.MemberTypes.Property)]
        public I24Property<evvofenSEC> BroadcastNcsDelay => InstantiateProperty<evvofenSEC>(nameof(BroadcastNcsDelay));

        [MemberID(2, 21, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> NetworkStatusSysType => InstantiateProperty<UWORD>(nameof(NetworkStatusSysType));
        #endregion
        /// <summary>
        /// The enumeration is backed by byte, so casting any byte to it succeeds even when the byte
        /// matches none of the eight named codes 0 to 7. Use Enum.IsDefined where an unnamed value
        /// must be rejected.
        /// </summary>
        public enum SubunitTypes : byte
        {
            /// <summary>
            /// None is 0, which is also the value of default(SubunitTypes) and of any field of this
            /// type that has not been set.
            /// </summary>
            None = 0,
            Aio = 1,
            Mtc = 2,
            Lvio = 3,
            Nsc = 4,
            RY = 5,
            E528 = 6,
            SK528 = 7
        }
    }
}
