/*
 * Exposes the group 4 settings of the 520 mic station as typed properties, added on top of
 * DigitalMicStationManager. Each property is bound by its MemberID attribute to a group and index
 * pair. Every getter only calls InstantiateProperty with the value type and passes no index of its
 * own, so the attribute is the only place a member's address is written. The ID override gives the
 * class this object reports.
 */
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.Garrinor.I24;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    /// <summary>
    /// Members for the 520 mic station in group 4; index 1 and indexes 7 to 10 are unused here.
    /// </summary>
    public class Digital520MicStationManager : DigitalMicStationManager
    {
        /// <summary>
        /// Index 0 is followed directly by index 2, so a member added for index 1 belongs between
        /// this property and the next.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ToggleAnnounceButton
        {
            get { return InstantiateProperty<BOOLEAN>(); }
        }

        /// <summary>
        /// This property uses the UWORD type, like the entry-code bounds and query codes in
        /// QueryRangeTable.
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CombinedZoneEntryCode
        {
            get { return InstantiateProperty<UWORD>(); }
        }

        /// <summary>
        /// CombinedZoneButtons is a bit set selecting buttons and pairs with CombinedZoneEntryCode
        /// at index 2.
        /// </summary>
        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> CombinedZoneButtons
        {
            get { return InstantiateProperty<evvofenBitSet>(); }
        }

        /// <summary>
        /// This is a plain UBYTE, and nothing in this class checks its range before the value is
        /// set.
        /// </summary>
        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ButtonClickMode
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        /// <summary>
        /// Holds the handle of another object whose gain is stepped by HandsetGainIncrement.
        /// </summary>
        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> HandsetGainObjectHandle
        {
            get { return InstantiateProperty<aesOBJ_HANDLE>(); }
        }

        /// <summary>
        /// The increment uses evvofenDB1, the same type as CurrentGain on TitanMTPointSelector.
        /// After this index the numbering jumps from 6 to 11.
        /// </summary>
        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> HandsetGainIncrement
        {
            get { return InstantiateProperty<evvofenDB1>(); }
        }

        /// <summary>
        /// The eight button entry-code lists occupy indexes 11 to 18, so button n is bound to index
        /// 10 + n.
        /// </summary>
        [MemberID(4, 11, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button1EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 12, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button2EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 13, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button3EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 14, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button4EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 15, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button5EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 16, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button6EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 17, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button7EntryCodes
        {
            get { return InstantiateProperty<evvofenNumberList>(); }
        }

        [MemberID(4, 18, MemberID.MemberTypes.Property)]
        public I24Property<evvofenNumberList> Button8EntryCodes
        {
            // Index 18 is the highest group 4 member declared here. A new member needs a group 4
            // index that is not already bound by this class or its base.
            get { return InstantiateProperty<evvofenNumberList>(); }
        }



        /// <summary>
        /// MicStationManager520 is what separates this object from Digital530MicStation, which also
        /// derives from DigitalMicStationManager but returns MicStationManager530Dni.
        /// </summary>
        public override ClassIDs ID { get { return ClassIDs.MicStationManager520; } }
	}
}
