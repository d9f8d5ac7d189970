/*
 * Describes the I/O connector object of a CS5400-family station as a handle-addressed
 * ComplexObject whose device members are exposed as typed I24 properties. Each property carries a
 * MemberID attribute and is created by InstantiateProperty or InstantiateReadOnlyProperty from its
 * own name via nameof, so a rename changes the name the property is resolved by. CS5400Objects
 * creates one instance on a fixed handle and registers it.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class CS5400IOConnector : ComplexObject
    {
        public CS5400IOConnector(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID => ClassIDs.IOConnector;  //319;

        /// <summary>
        /// The ready, busy, beeper, alarm and fault states are single-byte values on members 2,0 to
        /// 2,4.
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Instance)]
        public I24Property<UBYTE> ReadyLedState => InstantiateProperty<UBYTE>(nameof(ReadyLedState));

        [MemberID(2, 1, MemberID.MemberTypes.Instance)]
        public I24Property<UBYTE> BusyLedState => InstantiateProperty<UBYTE>(nameof(BusyLedState));

        [MemberID(2, 2, MemberID.MemberTypes.Instance)]
        public I24Property<UBYTE> BeeperState => InstantiateProperty<UBYTE>(nameof(BeeperState));

        [MemberID(2, 3, MemberID.MemberTypes.Instance)]
        public I24Property<UBYTE> AlarmState => InstantiateProperty<UBYTE>(nameof(AlarmState));

        [MemberID(2, 4, MemberID.MemberTypes.Instance)]
        public I24Property<UBYTE> FaultState => InstantiateProperty<UBYTE>(nameof(FaultState));


        [MemberID(2, 8, MemberID.MemberTypes.Instance)]
        public I24Property<BOOLEAN> UseMicSwitch => InstantiateProperty<BOOLEAN>(nameof(UseMicSwitch));



        /// <summary>
        /// Unlike UseMicSwitch, both switch states are read-only.
        /// </summary>
        [MemberID(2, 9, MemberID.MemberTypes.Instance)]
        public ReadOnlyI24Property<BOOLEAN> MicSwitchState => InstantiateReadOnlyProperty<BOOLEAN>(nameof(MicSwitchState));


        [MemberID(2, 10, MemberID.MemberTypes.Instance)]
        public ReadOnlyI24Property<BOOLEAN> KeySwitchState => InstantiateReadOnlyProperty<BOOLEAN>(nameof(KeySwitchState));

        /// <summary>
        /// Both aux gains use the evvofenDB1 type and are writable.
        /// </summary>
        [MemberID(2, 11, MemberID.MemberTypes.Instance)]
        public I24Property<evvofenDB1> AuxInputGain => InstantiateProperty<evvofenDB1>(nameof(AuxInputGain));

        [MemberID(2, 12, MemberID.MemberTypes.Instance)]
        public I24Property<evvofenDB1> AuxOutputGain => InstantiateProperty<evvofenDB1>(nameof(AuxOutputGain));
    }
}
