/*
 * Describes the extra members of one digital mic station manager on top of
 * DigitalMicStationManager: nine properties and two methods, each tagged with a MemberID whose
 * first value is 4. Every member is an expression-bodied getter that asks an inherited Instantiate
 * helper for a wrapper and passes its own name through nameof, so the member name and the string
 * passed stay in step on renaming. Read-only members use the ReadOnly helper and wrapper, which
 * give no write path.
 */
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    // Inherits from DigitalMicStationManager
    public class Digital528MicStationManager : DigitalMicStationManager
    {
        /// <summary>
        /// Property numbers here run from 2 to 10 under first value 4. The base class also declares
        /// properties 4,20, 4,22 and 4,23, so a new property in either class must avoid all of
        /// these numbers.
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> BlacklightTimeout => InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>(nameof(BlacklightTimeout));

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> CurrentBlackLightMode => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(CurrentBlackLightMode));

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> BackupAnnounceEnable => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(BackupAnnounceEnable));

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> SleepControlMode => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(SleepControlMode));

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> SleepDelay => InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>(nameof(SleepDelay));

        /// <summary>
        /// CurrentSleepState and CurrentTestPinsState are the only read-only members in this class;
        /// the other properties are built with InstantiateProperty and can be written.
        /// </summary>
        [MemberID(4, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> CurrentSleepState => InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(CurrentSleepState));

        [MemberID(4, 8, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.UBYTE> CurrentTestPinsState => InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(CurrentTestPinsState));

        [MemberID(4, 9, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> ExternalMicSwMask => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(ExternalMicSwMask));

        [MemberID(4, 10, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> MicTestOscillatorStates => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(MicTestOscillatorStates));

        // Method Number Const (0)
        [MemberID(4, 0, MemberID.MemberTypes.Method)]
        public I24.Methods.ResetCanBus ResetCanBusMethod => InstantiateMethod<I24.Methods.ResetCanBus>(nameof(ResetCanBusMethod));

        // Method Number Const (109)
        [MemberID(4, 109, MemberID.MemberTypes.Method)]
        public I24.Methods.ReportButtonStates ReportButtonStatesMethod => InstantiateMethod<I24.Methods.ReportButtonStates>(nameof(ReportButtonStatesMethod));
    }
}
