/*
 * Describes a device-wide management object as a set of typed members. Each expression-bodied
 * getter asks the ObjectManager base for a property, method or event wrapper, passing the member's
 * own name as a string. A MemberID attribute tags each member with two numbers and a member kind.
 * Read-only wrappers come from InstantiateReadOnlyProperty and writable ones from
 * InstantiateProperty, with the I24 value type as the generic argument. The class declares no
 * fields, so whatever a getter returns comes entirely from those base-class factory calls.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{

	/// <summary>
	/// Every member here uses 2 as the first MemberID number. Properties, methods and events are
	/// numbered separately, so a pair such as (2, 0) can appear once for each member kind and is
	/// told apart only by the MemberTypes value.
	/// </summary>
	public class DeviceManager : ObjectManager
	{
		/// <summary>
		/// Takes no argument and passes the constant 0 to the ObjectManager constructor. The other
		/// objects forward a caller-supplied handle to their bases instead, so every DeviceManager
		/// is constructed with that same 0.
		/// </summary>
		public DeviceManager() : base(0)
		{ }

		#region Properties

		/// <summary>
		/// The expression body runs the factory call on every access rather than storing a result
		/// in this class, so whether two reads return the same wrapper depends on the base. The
		/// string repeats the property name exactly, spelling included, and a rename has to change
		/// both. The generic argument fixes the I24 value type, here UWORD.
		/// </summary>
		[MemberID(2, 0, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> DeviceStatus => InstantiateReadOnlyProperty<UWORD>("DeviceStatus");

		[MemberID(2, 1, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> AccessMode => InstantiateReadOnlyProperty<UWORD>("AccessMode");

		[MemberID(2, 2, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> CodeLibraryVersion => InstantiateReadOnlyProperty<UWORD>("CodeLibraryVersion");

		[MemberID(2, 3, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<STRING> CodeLibraryDate => InstantiateReadOnlyProperty<STRING>("CodeLibraryDate");

		/// <summary>
		/// This is the first writable property in the list. The shown code always pairs I24Property
		/// with InstantiateProperty and ReadOnlyI24Property with InstantiateReadOnlyProperty, so
		/// changing a member's access means changing the declared type and the factory call
		/// together.
		/// </summary>
		[MemberID(2, 4, MemberID.MemberTypes.Property)]
		public I24Property<BOOLEAN> MaintenanceMode => InstantiateProperty<BOOLEAN>("MaintenanceMode");

		[MemberID(2, 5, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> ActiveMemoryPage => InstantiateProperty<UBYTE>("ActiveMemoryPage");

		[MemberID(2, 6, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> DefaultMemoryPage => InstantiateProperty<UBYTE>("DefaultMemoryPage");

		[MemberID(2, 7, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> MaxMsgParmSize => InstantiateReadOnlyProperty<UWORD>("MaxMsgParmSize");

		[MemberID(2, 8, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> ProductProgramVersion => InstantiateReadOnlyProperty<UWORD>("ProductProgramVersion");

		[MemberID(2, 9, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<STRING> ProductCompileDate => InstantiateReadOnlyProperty<STRING>("ProductCompileDate");

		[MemberID(2, 10, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> DeviceType => InstantiateProperty<UWORD>("DeviceType");

		/// <summary>
		/// This is the only UQWORD member here. The neighbouring EvvofenSerialNumber is writable
		/// and uses UDWORD, so the two serial values differ in both access and value type.
		/// </summary>
		[MemberID(2, 11, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UQWORD> EmbededSerialNumber => InstantiateReadOnlyProperty<UQWORD>("EmbededSerialNumber");

		[MemberID(2, 12, MemberID.MemberTypes.Property)]
		public I24Property<UDWORD> EvvofenSerialNumber => InstantiateProperty<UDWORD>("EvvofenSerialNumber");

		/// <summary>
		/// Uses the evvofenBitSet value type rather than a numeric one; LinkedListObject uses the
		/// same type for SelectedElementData.
		/// </summary>
		[MemberID(2, 13, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBitSet> LanMacAddress => InstantiateProperty<evvofenBitSet>("LanMacAddress");

		[MemberID(2, 14, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> InhibitFlags => InstantiateProperty<UBYTE>("InhibitFlags");

		[MemberID(2, 15, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<BOOLEAN> UpdatePending => InstantiateReadOnlyProperty<BOOLEAN>("UpdatePending");

		[MemberID(2, 16, MemberID.MemberTypes.Property)]
		public I24Property<ULWORD> SampleRateHz => InstantiateProperty<ULWORD>("SampleRateHz");

		[MemberID(2, 17, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> SpeedOfSound => InstantiateProperty<UWORD>("SpeedOfSound");

		/// <summary>
		/// Indices 18 and 19 are not declared, so property numbers jump from 17 to 20. A new member
		/// needs an unused number, not simply the next position in the file.
		/// </summary>
		[MemberID(2, 20, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> BootFlags => InstantiateProperty<UBYTE>("BootFlags");

		[MemberID(2, 21, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UBYTE> CardSlot => InstantiateReadOnlyProperty<UBYTE>("CardSlot");

		[MemberID(2, 22, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UBYTE> ProductID => InstantiateReadOnlyProperty<UBYTE>("ProductID");

		[MemberID(2, 23, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UBYTE> PcbVersion => InstantiateReadOnlyProperty<UBYTE>("PcbVersion");

		[MemberID(2, 24, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> ProcessFlags => InstantiateProperty<UWORD>("ProcessFlags");

		[MemberID(2, 25, MemberID.MemberTypes.Property)]
		public I24Property<evvofenSEC> VolatileUpdateRate => InstantiateProperty<evvofenSEC>("VolatileUpdateRate");

		[MemberID(2, 26, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> VolatileUpdateLimit => InstantiateProperty<UWORD>("VolatileUpdateLimit");

		[MemberID(2, 27, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> ReceiveIPPort => InstantiateProperty<UWORD>("ReceiveIPPort");

		[MemberID(2, 28, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> SendIPPort => InstantiateProperty<UWORD>("SendIPPort");

		/// <summary>
		/// Index 29 is skipped between SendIPPort and this property.
		/// </summary>
		[MemberID(2, 30, MemberID.MemberTypes.Property)]
		public I24Property<BOOLEAN> ProfilerEnable => InstantiateProperty<BOOLEAN>("ProfilerEnable");

		[MemberID(2, 31, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> ModifiedFlags => InstantiateProperty<UWORD>("ModifiedFlags");

		[MemberID(2, 32, MemberID.MemberTypes.Property)]
		public I24Property<STRING> VendorInfo => InstantiateProperty<STRING>("VendorInfo");

		[MemberID(2, 33, MemberID.MemberTypes.Property)]
		public I24Property<STRING> EquipmentName => InstantiateProperty<STRING>("EquipmentName");

		[MemberID(2, 34, MemberID.MemberTypes.Property)]
		public I24Property<STRING> EquipmentLocation => InstantiateProperty<STRING>("EquipmentLocation");

		/// <summary>
		/// Numbering resumes at 40 after a gap from 35 to 39. EventRegTimeout, RegTableSortPeriod
		/// and NoMessageResetTime use evvofenBISEC, a different value type from the evvofenSEC used
		/// by VolatileUpdateRate.
		/// </summary>
		[MemberID(2, 40, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBISEC> EventRegTimeout => InstantiateProperty<evvofenBISEC>("EventRegTimeout");

		[MemberID(2, 41, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> EventFlushObjectLimit => InstantiateProperty<UWORD>("EventFlushObjectLimit");

		[MemberID(2, 42, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBISEC> RegTableSortPeriod => InstantiateProperty<evvofenBISEC>("RegTableSortPeriod");

		/// <summary>
		/// The next declared index after 42 is 98. This property is writable, while most of the
		/// evvofenNumberList members that follow are read-only.
		/// </summary>
		[MemberID(2, 98, MemberID.MemberTypes.Property)]
		public I24Property<evvofenNumberList> ActualProcessingSpeed => InstantiateProperty<evvofenNumberList>("ActualProcessingSpeed");

		[MemberID(2, 99, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UDWORD> MicrosecondTimer => InstantiateReadOnlyProperty<UDWORD>("MicrosecondTimer");

		[MemberID(2, 100, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UDWORD> RunningTime => InstantiateReadOnlyProperty<UDWORD>("RunningTime");

		[MemberID(2, 101, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UDWORD> ClockTicks => InstantiateReadOnlyProperty<UDWORD>("ClockTicks");

		[MemberID(2, 102, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> FreeTimBuffers => InstantiateReadOnlyProperty<UWORD>("FreeTimBuffers");

		[MemberID(2, 103, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> DspErrorCount => InstantiateReadOnlyProperty<UWORD>("DspErrorCount");

		[MemberID(2, 104, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> LastDspErrorCode => InstantiateReadOnlyProperty<UWORD>("LastDspErrorCode");

		/// <summary>
		/// TaskFaultFlags and ResetCount are writable, unlike the read-only members at 99 to 104
		/// and 107 around them.
		/// </summary>
		[MemberID(2, 105, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> TaskFaultFlags => InstantiateProperty<UWORD>("TaskFaultFlags");

		[MemberID(2, 106, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> ResetCount => InstantiateProperty<UWORD>("ResetCount");

		[MemberID(2, 107, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> FreeCanBuffers => InstantiateReadOnlyProperty<UWORD>("FreeCanBuffers");

		[MemberID(2, 108, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> PropertyChangeEvents => InstantiateReadOnlyProperty<evvofenNumberList>("PropertyChangeEvents");

		[MemberID(2, 109, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> ActiveVolatileProperties => InstantiateReadOnlyProperty<evvofenNumberList>("ActiveVolatileProperties");

		[MemberID(2, 110, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> ActiveAutoMixers => InstantiateReadOnlyProperty<evvofenNumberList>("ActiveAutoMixers");

		[MemberID(2, 111, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> ActivePgcs => InstantiateReadOnlyProperty<evvofenNumberList>("ActivePgcs");

		[MemberID(2, 112, MemberID.MemberTypes.Property)]
		public I24Property<evvofenNumberList> CanTestData => InstantiateProperty<evvofenNumberList>("CanTestData");

		[MemberID(2, 113, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> ActiveFaultItems => InstantiateReadOnlyProperty<evvofenNumberList>("ActiveFaultItems");

		[MemberID(2, 114, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> ActiveResponses => InstantiateReadOnlyProperty<evvofenNumberList>("ActiveResponses");

		/// <summary>
		/// Indices 115 to 119 are unused. The block from 120 to 126 mixes writable and read-only
		/// members, so check the wrapper type before writing to any of them.
		/// </summary>
		[MemberID(2, 120, MemberID.MemberTypes.Property)]
		public I24Property<evvofenNumberList> MessageCounts => InstantiateProperty<evvofenNumberList>("MessageCounts");

		[MemberID(2, 121, MemberID.MemberTypes.Property)]
		public I24Property<evvofenNumberList> MaxMessageSizes => InstantiateProperty<evvofenNumberList>("MaxMessageSizes");

		[MemberID(2, 122, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenNumberList> SendErrorCountCode => InstantiateReadOnlyProperty<evvofenNumberList>("SendErrorCountCode");

		[MemberID(2, 123, MemberID.MemberTypes.Property)]
		public I24Property<evvofenNumberList> MessageRecieveErrors => InstantiateProperty<evvofenNumberList>("MessageRecieveErrors");

		/// <summary>
		/// NoMessageResetTime and NoMessageResetLimit are writable, while NoMessageResetCount at
		/// 126 is read-only.
		/// </summary>
		[MemberID(2, 124, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBISEC> NoMessageResetTime => InstantiateProperty<evvofenBISEC>("NoMessageResetTime");

		[MemberID(2, 125, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> NoMessageResetLimit => InstantiateProperty<UWORD>("NoMessageResetLimit");

		[MemberID(2, 126, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UWORD> NoMessageResetCount => InstantiateReadOnlyProperty<UWORD>("NoMessageResetCount");

		#endregion Properties

		#region Methods

		/// <summary>
		/// Methods restart numbering at 0 under MemberTypes.Method, so (2, 0) here sits beside
		/// DeviceStatus. Method wrappers come from InstantiateMethod with the wrapper class as the
		/// generic argument and, as for properties, the property name as the string.
		/// </summary>
		[MemberID(2, 0, MemberID.MemberTypes.Method)]
		public GetTransportAddr GetTransportAddrMethod => InstantiateMethod<GetTransportAddr>("GetTransportAddrMethod");

		[MemberID(2, 1, MemberID.MemberTypes.Method)]
		public SetTransportAddr SetTransportAddrMethod => InstantiateMethod<SetTransportAddr>("SetTransportAddrMethod");

		/// <summary>
		/// Index 2 is not declared between SetTransportAddrMethod and this method.
		/// </summary>
		[MemberID(2, 3, MemberID.MemberTypes.Method)]
		public SetDeviceHandle SetDeviceHandleMethod => InstantiateMethod<SetDeviceHandle>("SetDeviceHandleMethod");

		[MemberID(2, 4, MemberID.MemberTypes.Method)]
		public SetAccessMode SetAccessModeMethod => InstantiateMethod<SetAccessMode>("SetAccessModeMethod");

		[MemberID(2, 5, MemberID.MemberTypes.Method)]
		public SetAccessPassword SetAccessPasswordMethod => InstantiateMethod<SetAccessPassword>("SetAccessPasswordMethod");

		/// <summary>
		/// The wrapper type and the property share the name SoftResetMethod, which C# allows. In
		/// the declaration and in the generic argument the name means the type.
		/// </summary>
		[MemberID(2, 6, MemberID.MemberTypes.Method)]
		public SoftResetMethod SoftResetMethod => InstantiateMethod<SoftResetMethod>("SoftResetMethod");

		[MemberID(2, 7, MemberID.MemberTypes.Method)]
		public SetDefaultData SetDefaultDataMethod => InstantiateMethod<SetDefaultData>("SetDefaultDataMethod");

		[MemberID(2, 8, MemberID.MemberTypes.Method)]
		public ResetDevStatus ResetDevStatusMethod => InstantiateMethod<ResetDevStatus>("ResetDevStatusMethod");

		/// <summary>
		/// Index 10 is used both by this method and by the only event,
		/// RespondToDevAddressResolutionProcedureEvent, and the member kind in the attribute keeps
		/// them apart. Index 9 is not declared.
		/// </summary>
		[MemberID(2, 10, MemberID.MemberTypes.Method)]
		public DeviceAddressResolutionProcedure DeviceAddressResolutionProcedureMethod => InstantiateMethod<DeviceAddressResolutionProcedure>("DeviceAddressResolutionProcedureMethod");

		[MemberID(2, 11, MemberID.MemberTypes.Method)]
		public ConfirmTransportRegistration ConfirmTransportRegistrationMethod => InstantiateMethod<ConfirmTransportRegistration>("ConfirmTransportRegistrationMethod");

		[MemberID(2, 12, MemberID.MemberTypes.Method)]
		public DeleteTransportRegistrations DeleteTransportRegistrationsMethod => InstantiateMethod<DeleteTransportRegistrations>("DeleteTransportRegistrationsMethod");

		/// <summary>
		/// The property and its string are FlushTransportRegistrationMethod, singular, while the
		/// wrapper type is FlushTransportRegistrations. The string follows the property name, not
		/// the type.
		/// </summary>
		[MemberID(2, 13, MemberID.MemberTypes.Method)]
		public FlushTransportRegistrations FlushTransportRegistrationMethod => InstantiateMethod<FlushTransportRegistrations>("FlushTransportRegistrationMethod");

		[MemberID(2, 14, MemberID.MemberTypes.Method)]
		public GetTransportRegistrationTable GetTransportRegistrationTableMethod => InstantiateMethod<GetTransportRegistrationTable>("GetTransportRegistrationTableMethod");

		/// <summary>
		/// Indices 15 to 29 are unused, and methods continue at 30.
		/// </summary>
		[MemberID(2, 30, MemberID.MemberTypes.Method)]
		public GetProfileBuckets GetProfileBucketsMethod => InstantiateMethod<GetProfileBuckets>("GetProfileBucketsMethod");

		[MemberID(2, 31, MemberID.MemberTypes.Method)]
		public GetProfileData GetProfileDataMethod => InstantiateMethod<GetProfileData>("GetProfileDataMethod");

		/// <summary>
		/// Numbering jumps from 31 to 100 for this group, which runs without gaps to 105.
		/// </summary>
		[MemberID(2, 100, MemberID.MemberTypes.Method)]
		public ReadMemory ReadMemoryMethod => InstantiateMethod<ReadMemory>("ReadMemoryMethod");

		[MemberID(2, 101, MemberID.MemberTypes.Method)]
		public GetAddressSpaceCodes GetAddressSpaceCodesMethod => InstantiateMethod<GetAddressSpaceCodes>("GetAddressSpaceCodesMethod");

		[MemberID(2, 102, MemberID.MemberTypes.Method)]
		public WriteMemory WriteMemoryMethod => InstantiateMethod<WriteMemory>("WriteMemoryMethod");

		[MemberID(2, 103, MemberID.MemberTypes.Method)]
		public EraseMemory EraseMemoryMethod => InstantiateMethod<EraseMemory>("EraseMemoryMethod");

		[MemberID(2, 104, MemberID.MemberTypes.Method)]
		public CheckMemory CheckMemoryMethod => InstantiateMethod<CheckMemory>("CheckMemoryMethod");

		/// <summary>
		/// CheckMemory32 is a separate wrapper type from CheckMemory with its own index, so the two
		/// are exposed as distinct members.
		/// </summary>
		[MemberID(2, 105, MemberID.MemberTypes.Method)]
		public CheckMemory32 CheckMemory32Method => InstantiateMethod<CheckMemory32>("CheckMemory32Method");

		#endregion Methods

		#region Events

		/// <summary>
		/// This is the only event member. It comes from InstantiateEvent and takes index 10 under
		/// MemberTypes.Event.
		/// </summary>
		[MemberID(2, 10, MemberID.MemberTypes.Event)]
		public RespondToDevAddressResolutionProcedure RespondToDevAddressResolutionProcedureEvent => InstantiateEvent<RespondToDevAddressResolutionProcedure>("RespondToDevAddressResolutionProcedureEvent");

		#endregion Events
    }
}
