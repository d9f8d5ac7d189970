/*
 * Describes the MS571D I/O connector object, with class ID 0x013f and the same group-2 members as
 * the CS5400 connector. It has five byte states, a settable mic switch flag, two read-only switch
 * states and two gains. Each property is tagged with its MemberID pair and built by the base
 * instantiate helpers.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.MS571D
{
    public class MS571DIOConnector : ComplexObject
    {
        /// <summary>
        /// MS571DObjects creates this object at handle 60000.
        /// </summary>
        public MS571DIOConnector(ushort handle)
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
        /// Read-only, in contrast to the settable UseMicSwitch.
        /// </summary>
        [MemberID(2, 9)]
        public ReadOnlyI24Property<BOOLEAN> MicSwitchState => InstantiateReadOnlyProperty<BOOLEAN>();

        [MemberID(2, 10)]
        public ReadOnlyI24Property<BOOLEAN> KeySwitchState => InstantiateReadOnlyProperty<BOOLEAN>();

        /// <summary>
        /// Gains use evvofenDB1, not the UBYTE type of the states.
        /// </summary>
        [MemberID(2, 11)]
        public I24Property<evvofenDB1> AuxInputGain => InstantiateProperty<evvofenDB1>();

        [MemberID(2, 12)]
        public I24Property<evvofenDB1> AuxOutputGain => InstantiateProperty<evvofenDB1>();

    }
}
