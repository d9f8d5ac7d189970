/*
 * Describes the I/O connector object at a given handle, with class ID 0x013f. It exposes its
 * members as typed properties: five byte-valued states, one settable mic switch flag, two
 * read-only switch states and two gain values. Each property carries a MemberID pair in group 2
 * and is built by the base class's InstantiateProperty or InstantiateReadOnlyProperty helper.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24.Types;
namespace Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400
{
    public class CS5400IOConnector : ComplexObject
    {
        /// <summary>
        /// The handle goes unchanged to the base; CS5400Objects creates this object at handle
        /// 60000.
        /// </summary>
        public CS5400IOConnector(ushort handle)
            : base(handle)
        {
        }

        public override ClassIDs ID => (ClassIDs)0x013f;

        [MemberID(2, 0)]
        public I24Property<UBYTE> ReadyLedState => InstantiateProperty<UBYTE>();

        [MemberID(2, 1)]
        public I24Property<UBYTE> BusyLedState => InstantiateProperty<UBYTE>();

        [MemberID(2, 2)]
        public I24Property<UBYTE> BeeperState => InstantiateProperty<UBYTE>();

        [MemberID(2, 3)]
        public I24Property<UBYTE> AlarmState => InstantiateProperty<UBYTE>();

        [MemberID(2, 4)]
        public I24Property<UBYTE> FaultState => InstantiateProperty<UBYTE>();

        /// <summary>
        /// Member numbers jump from (2, 4) to (2, 8).
        /// </summary>
        [MemberID(2, 8)]
        public I24Property<BOOLEAN> UseMicSwitch => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// Read-only wrapper, unlike the settable UseMicSwitch at (2, 8).
        /// </summary>
        [MemberID(2, 9)]
        public ReadOnlyI24Property<BOOLEAN> MicSwitchState => InstantiateReadOnlyProperty<BOOLEAN>();

        [MemberID(2, 10)]
        public ReadOnlyI24Property<BOOLEAN> KeySwitchState => InstantiateReadOnlyProperty<BOOLEAN>();

        /// <summary>
        /// Gains use the evvofenDB1 type rather than the raw UBYTE used by the states above.
        /// </summary>
        [MemberID(2, 11)]
        public I24Property<evvofenDB1> AuxInputGain => InstantiateProperty<evvofenDB1>();

        [MemberID(2, 12)]
        public I24Property<evvofenDB1> AuxOutputGain => InstantiateProperty<evvofenDB1>();
    }
}
