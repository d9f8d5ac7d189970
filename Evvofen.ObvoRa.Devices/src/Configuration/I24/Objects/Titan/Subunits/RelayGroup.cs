/*
 * Describes a relay group as a complex object bound to a handle: a writable group number plus
 * eight writable boolean relay controls.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class RelayGroup : ComplexObject
    {
        public RelayGroup(ushort handle)
            : base(handle)
        {
        }

        /// <summary>
        /// These indices, (2,0) to (2,8), match the contact group's GroupNumber and
        /// LogicOutControl1 to 8, but this class derives from ComplexObject directly and shares
        /// none of that class's other members.
        /// </summary>
        [MemberID(2, 0)]
        public I24Property<UBYTE> GroupNumber => InstantiateProperty<UBYTE>();
        [MemberID(2, 1)]
        public I24Property<BOOLEAN> RelayControl1 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 2)]
        public I24Property<BOOLEAN> RelayControl2 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 3)]
        public I24Property<BOOLEAN> RelayControl3 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 4)]
        public I24Property<BOOLEAN> RelayControl4 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 5)]
        public I24Property<BOOLEAN> RelayControl5 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 6)]
        public I24Property<BOOLEAN> RelayControl6 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 7)]
        public I24Property<BOOLEAN> RelayControl7 => InstantiateProperty<BOOLEAN>();
        [MemberID(2, 8)]
        public I24Property<BOOLEAN> RelayControl8 => InstantiateProperty<BOOLEAN>();
    }
}
