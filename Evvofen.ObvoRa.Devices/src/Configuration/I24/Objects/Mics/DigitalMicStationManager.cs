/*
 * Declares the members that every digital mic station manager exposes beyond DeviceManager:
 * properties, one method and three events, each tagged with a MemberID made of two numbers and a
 * member kind. Each member is a getter that calls the inherited InstantiateProperty,
 * InstantiateReadOnlyProperty, InstantiateMethod or InstantiateEvent with its own name, and the
 * declared property type sets the wrapper type. Digital528MicStationManager derives from this
 * class and adds its own members under first value 4, next to the 4,20, 4,22 and 4,23 properties
 * declared here.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    /// <summary>
    /// No constructor is declared here, so the compiler supplies a parameterless one, and
    /// DeviceManager must offer an accessible parameterless constructor.
    /// </summary>
    public class DigitalMicStationManager : DeviceManager
    {
        /// <summary>
        /// Property numbers under first value 3 are 0 to 3, 5 to 13, 15 to 18 and 20. A new
        /// property needs a number that is not yet in that list for the Property kind.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> GroupNumber => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(GroupNumber));

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> MicNumber => InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>(nameof(MicNumber));

        /// <summary>
        /// PermDataDeviceHandle, QueryManagerObjectHandle and DigAudioBypassActive are the only
        /// read-only properties in this class, so their wrappers offer no set path.
        /// </summary>
        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.aesDEV_HANDLE> PermDataDeviceHandle => InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.aesDEV_HANDLE>(nameof(PermDataDeviceHandle));

        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.aesOBJ_HANDLE> QueryManagerObjectHandle => InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.aesOBJ_HANDLE>(nameof(QueryManagerObjectHandle));

        /// <summary>
        /// Main and backup settings each come as an aesOBJECT_ADDR member and an aesTRANSPORT_ADDR
        /// member: 3,6 and 3,7 hold the main pair, and 3,8 and 3,9 hold the backup pair.
        /// </summary>
        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> AcsBackupMainFlag => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(AcsBackupMainFlag));

        [MemberID(3, 6, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesOBJECT_ADDR> MainAcsAnncManager => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesOBJECT_ADDR>(nameof(MainAcsAnncManager));

        [MemberID(3, 7, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR> MainAcsIPAddress => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR>(nameof(MainAcsIPAddress));

        [MemberID(3, 8, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesOBJECT_ADDR> BackupAcsAnncManager => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesOBJECT_ADDR>(nameof(BackupAcsAnncManager));

        [MemberID(3, 9, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR> BackupAcsIPAddr => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR>(nameof(BackupAcsIPAddr));

        /// <summary>
        /// AcsSubnetMask, AcsDefaultIPGateway and Acs510NipAddr use the same aesTRANSPORT_ADDR type
        /// as the address members above.
        /// </summary>
        [MemberID(3, 10, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR> AcsSubnetMask => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR>(nameof(AcsSubnetMask));

        [MemberID(3, 11, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR> AcsDefaultIPGateway => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR>(nameof(AcsDefaultIPGateway));

        [MemberID(3, 12, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR> Acs510NipAddr => InstantiateProperty<Evvofen.Garrinor.I24.Types.aesTRANSPORT_ADDR>(nameof(Acs510NipAddr));

        [MemberID(3, 13, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> AcsType => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(AcsType));

        [MemberID(3, 15, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenSEC> HostTimeout => InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenSEC>(nameof(HostTimeout));

        [MemberID(3, 16, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenSEC> EntryTimeout => InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenSEC>(nameof(EntryTimeout));

        /// <summary>
        /// DigAudioBypassActive (3,17) is read-only, while DigAudioBypassControl (3,18) is writable
        /// and typed UBYTE rather than BOOLEAN. The two are therefore separate members, not one
        /// read/write flag.
        /// </summary>
        [MemberID(3, 17, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> DigAudioBypassActive => InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(DigAudioBypassActive));

        [MemberID(3, 18, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UBYTE> DigAudioBypassControl => InstantiateProperty<Evvofen.Garrinor.I24.Types.UBYTE>(nameof(DigAudioBypassControl));

        [MemberID(3, 20, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> MicTestOscillatorState => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(MicTestOscillatorState));

        // Method Number Const (103)
        [MemberID(3, 103, MemberID.MemberTypes.Method)]
        public I24.Methods.GroupControllerStatus GroupControllerStatusMethod => InstantiateMethod<I24.Methods.GroupControllerStatus>(nameof(GroupControllerStatusMethod));

        /// <summary>
        /// Events reuse member numbers 0, 1 and 2 already held by GroupNumber, MicNumber and
        /// PermDataDeviceHandle; the event kind tells them apart.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Event)]
        public MicStationAnnounceRequest MicStationAnnouncementRequestEvent => InstantiateEvent<MicStationAnnounceRequest>(nameof(MicStationAnnouncementRequestEvent));

        /// <summary>
        /// ReportNotifyEvent and DigitalMicStatusReportEvent carry the event numbering on to 1 and
        /// 2 under first value 3.
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Event)]
        public ReportNotify ReportNotifyEvent => InstantiateEvent<ReportNotify>(nameof(ReportNotifyEvent));

        [MemberID(3, 2, MemberID.MemberTypes.Event)]
        public DigitalMicStatusReport DigitalMicStatusReportEvent => InstantiateEvent<DigitalMicStatusReport>(nameof(DigitalMicStatusReportEvent));

        /// <summary>
        /// These three properties use first value 4, the same as the derived
        /// Digital528MicStationManager, which holds 4,2 to 4,10 for its properties. Members added
        /// in either class must keep their number pairs apart.
        /// </summary>
        [MemberID(4, 20, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> LocateEnabled => InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>(nameof(LocateEnabled));

        /// <summary>
        /// UptimeSeconds and KernelVersion are writable I24Property wrappers, not read-only ones.
        /// </summary>
        [MemberID(4, 22, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UDWORD> UptimeSeconds => InstantiateProperty<Evvofen.Garrinor.I24.Types.UDWORD>(nameof(UptimeSeconds));

        [MemberID(4, 23, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.STRING> KernelVersion => InstantiateProperty<Evvofen.Garrinor.I24.Types.STRING>(nameof(KernelVersion));
    }
}
