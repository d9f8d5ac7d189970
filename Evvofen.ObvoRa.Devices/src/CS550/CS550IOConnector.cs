/*
 * Exposes the CS550 connector object at a given handle as typed I24 properties: LED, beeper, alarm
 * and fault states as bytes, mic switch use and state as booleans, and two aux gains. Each
 * accessor calls InstantiateProperty or InstantiateReadOnlyProperty with its member name, and the
 * MemberID attribute on it carries that member's ID pair.
 */
namespace Evvofen.ObvoRa.Devices.CS550
{
    using Configuration.I24;
    using Configuration.I24.Objects;
    using Evvofen.Garrinor.I24.Types;

    public class CS550IOConnector : ComplexObject
    {
        public CS550IOConnector(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID => ClassIDs.CS550Connector;

        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> ReadyLedState => this.InstantiateProperty<UBYTE>("ReadyLedState");

        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> BusyLedState => this.InstantiateProperty<UBYTE>("BusyLedState");

        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> BeeperState => this.InstantiateProperty<UBYTE>("BeeperState");

        [MemberID(2, 3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> AlarmState => this.InstantiateProperty<UBYTE>("AlarmState");

        [MemberID(2, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FaultState => this.InstantiateProperty<UBYTE>("FaultState");

        [MemberID(2, 8, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> UseMicSwitch => this.InstantiateProperty<BOOLEAN>("UseMicSwitch");

        /// <summary>
        /// The mic and key switch states are read-only, so only reads are offered for them, while
        /// UseMicSwitch can also be written.
        /// </summary>
        [MemberID(2, 9, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<BOOLEAN> MicSwitchState => this.InstantiateReadOnlyProperty<BOOLEAN>("MicSwitchState");

        [MemberID(2, 10, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<BOOLEAN> KeySwitchState => this.InstantiateReadOnlyProperty<BOOLEAN>("KeySwitchState");

        /// <summary>
        /// Both aux gains use the evvofenDB1 type rather than a raw byte.
        /// </summary>
        [MemberID(2, 11, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> AuxInputGain => this.InstantiateProperty<evvofenDB1>("AuxInputGain");

        [MemberID(2, 12, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> AuxOutputGain => this.InstantiateProperty<evvofenDB1>("AuxOutputGain");
    }
}
