/*
 * Extends DigitalMicStationManager with caller-related members and reports the
 * MicStationManager530Dni class ID. Every property carries a MemberID with first number 4 and
 * second numbers 0 through 6, and each getter builds its property from the generic type alone.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class Digital530MicStation : DigitalMicStationManager
    {
        public override ClassIDs ID { get { return ClassIDs.MicStationManager530Dni; } }

        /// <summary>
        /// Members 4,0 to 4,2 come from InstantiateReadOnlyProperty and are typed
        /// ReadOnlyI24Property. Members 4,3 to 4,6 come from InstantiateProperty as plain
        /// I24Property.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UBYTE> CallInProgress
        {
            get { return InstantiateReadOnlyProperty<UBYTE>(); }
        }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> MostRecentCallerID
        {
            get { return InstantiateReadOnlyProperty<STRING>(); }
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> MostRecentCallerName
        {
            get { return InstantiateReadOnlyProperty<STRING>(); }
        }

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> UseCallerIDtoLogin
        {
            get { return InstantiateProperty<BOOLEAN>(); }
        }

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MaxRingsBeforeAnswer
        {
            get { return InstantiateProperty<UBYTE>(); }
        }

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> KeyRepeatToCaller
        {
            get { return InstantiateProperty<BOOLEAN>(); }
        }

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> CallerIDPassedTableID
        {
            get { return InstantiateProperty<UBYTE>(); }
        }
    }
}
