using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    /// <summary>
    /// Base for every device object. Properties, methods and events are created on first access
    /// from their MemberID attribute and cached per member string, so repeated access returns the
    /// same instance.
    /// </summary>
    public abstract class I24Object
    {
        public abstract ClassIDs ID { get; }
        public ushort Handle { get; protected set; }
        public II24Destination Device { get; set; }
        internal ushort EventRegistrationUniqueID;

        /// <summary>
        /// Looks up by member string and returns the matching PropertyInfo rather than the member's
        /// value. It returns null when nothing matches.
        /// </summary>
        public object this[string memberID] => Array.Find(GetType().GetProperties(), a => ((MemberID)Attribute.GetCustomAttribute(a, typeof(MemberID))) != null && ((MemberID)Attribute.GetCustomAttribute(a, typeof(MemberID))).MemberString == memberID);

        /// <summary>
        /// Properties, methods and events share this one cache, keyed by MemberString. Two members
        /// that produce the same string resolve to whichever was created first. The 'as' casts in
        /// the Instantiate helpers then yield null if that entry's type differs.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _memberRepository = new ConcurrentDictionary<string, object>();

        protected I24Object(ushort handle)
        {
            this.Handle = handle;
        }

        #region i24 Properties

        /// <summary>
        /// Read a class' ClassID.
        /// </summary>
        [MemberID(0, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<aesCLASS_ID> ClassID => InstantiateReadOnlyProperty<aesCLASS_ID>();

        /// <summary>
        /// Read an Object's 16-bit handle. This is a unique identifier for this
        /// object instance.
        /// </summary>
        [MemberID(0, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<aesOBJ_HANDLE> ObjectHandle => InstantiateReadOnlyProperty<aesOBJ_HANDLE>();

        /// <summary>
        /// Read or Set an object's name.
        /// </summary>
        [MemberID(0, 2, MemberID.MemberTypes.Property)]
        public I24Property<STRING> Name => InstantiateProperty<STRING>();

        /// <summary>
        /// Read or Set an object's short name.
        /// </summary>
        [MemberID(0, 3, MemberID.MemberTypes.Property)]
        public I24Property<STRING> ShortName => InstantiateProperty<STRING>();

        /// <summary>
        /// A value of TRUE means that this object has been locked. A value of FALSE
        /// says that the object is not locked.
        /// </summary>
        [MemberID(0, 4, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<BOOLEAN> LockedState => InstantiateReadOnlyProperty<BOOLEAN>();

        /// <summary>
        /// This property reports who locked the object.
        /// </summary>
        [MemberID(0, 5, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<aesOBJECT_ADDR> LockedBy => InstantiateReadOnlyProperty<aesOBJECT_ADDR>();

        /// <summary>
        /// Special property common to all objects...this EnableState property
        /// will turn on/off or enable/disable objects.
        /// </summary>
        [MemberID(0, 6, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> EnableState => InstantiateProperty<BOOLEAN>();

        /// <summary>
        /// This takes the ObjectHandle of the object that owns this object.
        /// </summary>
        [MemberID(0, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<aesOBJ_HANDLE> ObjectOwnerHandle => InstantiateReadOnlyProperty<aesOBJ_HANDLE>();

        /// <summary>
        /// Read or Set any object's UserData property.
        /// </summary>
        [MemberID(0, 8, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> UserData => InstantiateProperty<evvofenBitSet>();

        [MemberID(0, 10, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ObjectStatus => InstantiateProperty<UWORD>();

        /// <summary>
        /// This 8-bit property is used to indicate a sequence of objects.
        /// </summary>
        [MemberID(0, 11, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> IndexTag => InstantiateProperty<UBYTE>();

        /// <summary>
        /// The name of the class that this object instance (this instance) is derived from.
        /// </summary>
        [MemberID(0, 12, MemberID.MemberTypes.Property)]
        public I24Property<STRING> ClassName => InstantiateProperty<STRING>();

        #endregion

        #region Methods

        /// <summary>
        /// Read a Property from a device.
        /// </summary>
        [MemberID(0, 01, MemberID.MemberTypes.Method)]
        public GetProperty GetPropertyMethod => InstantiateMethod<GetProperty>();

        /// <summary>
        /// Set a Property in the device.
        /// </summary>
        [MemberID(0, 02, MemberID.MemberTypes.Method)]
        public SetProperty SetPropertyMethod => InstantiateMethod<SetProperty>();

        /// <summary>
        /// Find out what datatype a certain property in a certain
        /// object is.
        /// </summary>
        [MemberID(0, 03, MemberID.MemberTypes.Method)]
        public GetDataType GetDataTypeMethod => InstantiateMethod<GetDataType>();

        [MemberID(0, 04, MemberID.MemberTypes.Method)]
        public GetLowerLimit GetLowerLimitMethod => InstantiateMethod<GetLowerLimit>();

        [MemberID(0, 05, MemberID.MemberTypes.Method)]
        public SetLowerLimit SetLowerLimitMethod => InstantiateMethod<SetLowerLimit>();

        [MemberID(0, 06, MemberID.MemberTypes.Method)]
        public GetUpperLimit GetUpperLimitMethod => InstantiateMethod<GetUpperLimit>();

        [MemberID(0, 07, MemberID.MemberTypes.Method)]
        public SetUpperLimit SetUpperLimitMethod => InstantiateMethod<SetUpperLimit>();

        [MemberID(0, 08, MemberID.MemberTypes.Method)]
        public GetMfrLowerLimit GetMfrLowerLimitMethod => InstantiateMethod<GetMfrLowerLimit>();

        [MemberID(0, 09, MemberID.MemberTypes.Method)]
        public GetMfrUpperLimit GetMfrUpperLimitMethod => InstantiateMethod<GetMfrUpperLimit>();

        /// <summary>
        /// Decrement an int-value property.
        /// </summary>
        [MemberID(0, 10, MemberID.MemberTypes.Method)]
        public Decrement DecrementMethod => InstantiateMethod<Decrement>();

        /// <summary>
        /// Increment an int-value property.
        /// </summary>
        [MemberID(0, 11, MemberID.MemberTypes.Method)]
        public Increment IncrementMethod => InstantiateMethod<Increment>();

        /// <summary>
        /// Lock an object.
        /// </summary>
        [MemberID(0, 12, MemberID.MemberTypes.Method)]
        public LockObject LockObjectMethod => InstantiateMethod<LockObject>();

        /// <summary>
        /// Unlock an object.
        /// </summary>
        [MemberID(0, 13, MemberID.MemberTypes.Method)]
        public UnlockObject UnlockObjectMethod => InstantiateMethod<UnlockObject>();

        /// <summary>
        /// Setup an Event Registration for a single object's single property.
        /// </summary>
        [MemberID(0, 14, MemberID.MemberTypes.Method)]
        public RegisterEvent RegisterEventMethod => InstantiateMethod<RegisterEvent>();

        /// <summary>
        /// Get multiple properties inside of a single object   
        /// </summary>
        [MemberID(0, 16, MemberID.MemberTypes.Method)]
        public GetProperties GetPropertiesMethod => InstantiateMethod<GetProperties>();

        /// <summary>
        /// Set multiple properties inside of a single object  
        /// </summary>
        [MemberID(0, 17, MemberID.MemberTypes.Method)]
        public SetProperties SetPropertiesMethod => InstantiateMethod<SetProperties>();

        /// <summary>
        /// Deregister an event that has been previously registered
        /// </summary>
        [MemberID(0, 18, MemberID.MemberTypes.Method)]
        public DeregisterAllEvent DeregisterEventMethod => InstantiateMethod<DeregisterAllEvent>();

        /// <summary>
        /// Query a device to find out which properties a certain object has.
        /// </summary>
        [MemberID(0, 19, MemberID.MemberTypes.Method)]
        public GetPropertyList GetPropertyListMethod => InstantiateMethod<GetPropertyList>();

        /// <summary>
        /// Refresh the lock on a previously locked object
        /// </summary>
        [MemberID(0, 20, MemberID.MemberTypes.Method)]
        public RefreshLock RefreshLockMethod => InstantiateMethod<RefreshLock>();

        [MemberID(0, 21, MemberID.MemberTypes.Method)]
        public GetObjectList GetObjectListMethod => InstantiateMethod<GetObjectList>();

        /// <summary>
        /// Upload a set of properties from a single object to a file on a PC.
        /// </summary>
        [MemberID(0, 22, MemberID.MemberTypes.Method)]
        public UploadProperties UploadPropertiesMethod => InstantiateMethod<UploadProperties>();

        /// <summary>
        /// Download copies properties from files on a PC onto an object.
        /// </summary>
        [MemberID(0, 23, MemberID.MemberTypes.Method)]
        public DownloadProperties DownloadPropertiesMethod => InstantiateMethod<DownloadProperties>();

        /// <summary>
        /// Allows the values of a primitive-style object to be refreshed before the normal refresh interval
        /// </summary>
        [MemberID(0, 24, MemberID.MemberTypes.Method)]
        public ForceUpdate ForceUpdateMethod => InstantiateMethod<ForceUpdate>();

        /// <summary>
        /// Removes all event registrations with a "temporary" bit set to true in the event registration command.
        /// </summary>
        [MemberID(0, 101, MemberID.MemberTypes.Method)]
        public FlushTemporaryEvents FlushTemporaryEventsMethod => InstantiateMethod<FlushTemporaryEvents>();

        #endregion

        #region Events

        /// <summary>
        /// Register for this event to be notified when a change occurs on an object.
        /// </summary>
        [MemberID(0, 1, MemberID.MemberTypes.Event)]
        public MultiPropertyChanged MultiPropertyChangedEvent => InstantiateEvent<MultiPropertyChanged>();

        /// <summary>
        /// Register for this event to be notified when changes occur on more than one of an object's properties
        /// </summary>
        [MemberID(0, 2, MemberID.MemberTypes.Event)]
        public GroupPropertyChanged GroupPropertyChangedEvent => InstantiateEvent<GroupPropertyChanged>();

        #endregion

        #region Methods

        /// <summary>
        /// CallerMemberName supplies the name of the calling property, which must exist on the
        /// runtime type and carry a MemberID. Otherwise memberId is null and the lookup throws.
        /// </summary>
        protected TMethodType InstantiateMethod<TMethodType>([CallerMemberName] string method = null) where TMethodType : I24Method, new()
        {
            if (method == null)
                return null;

            var memberId = (MemberID)Attribute.GetCustomAttribute(GetType().GetProperty(method), typeof(MemberID));
            // Checking first and then calling TryAdd is not atomic. Concurrent first calls can
            // each build an instance, and only the one added is cached, so a caller may get an
            // instance that the cache does not hold.
            if (_memberRepository.ContainsKey(memberId.MemberString))
            {
                return _memberRepository[memberId.MemberString] as TMethodType;
            }
            else
            {
                // The method identifier is converted from the member string, and the method is
                // bound to this object so that ExecuteAsync can reach the device and handle.
                var i24Method = new TMethodType
                {
                    ID = (aesMETHOD_ID)memberId.MemberString,
                    ParentObject = this
                };
                _memberRepository.TryAdd(memberId.MemberString, i24Method);
                return i24Method;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Mirrors InstantiateMethod for events. An empty default name finds no property, so the
        /// event must be called from an attributed property.
        /// </summary>
        protected TEventType InstantiateEvent<TEventType>([CallerMemberName] string i24Event = "") where TEventType : I24Event, new()
        {
            var memberId = (MemberID)Attribute.GetCustomAttribute(GetType().GetProperty(i24Event), typeof(MemberID));
            if (_memberRepository.ContainsKey(memberId.MemberString))
            {
                return _memberRepository[memberId.MemberString] as TEventType;
            }
            else
            {
                var i24Event1 = new TEventType
                {
                    ID = (aesEVENT_ID)memberId.MemberString,
                    ParentObject = this
                };
                _memberRepository.TryAdd(memberId.MemberString, i24Event1);
                return i24Event1;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The label given to the property combines the member name, this object's ToString and its
        /// handle, for identification in messages.
        /// </summary>
        protected I24Property<TDataType> InstantiateProperty<TDataType>([CallerMemberName]string property = "") where TDataType : I24DataType
        {
            var memberId = (MemberID)Attribute.GetCustomAttribute(GetType().GetProperty(property), typeof(MemberID));
            if (_memberRepository.ContainsKey(memberId.MemberString))
            {
                return _memberRepository[memberId.MemberString] as I24Property<TDataType>;
            }
            else
            {
                var i24Property = new I24Property<TDataType>(this, memberId.Level, memberId.ID, property + " of object " + this + ":" + Handle);
                _memberRepository.TryAdd(memberId.MemberString, i24Property);
                return i24Property;
            }
        }

        /// <summary>
        /// Same as InstantiateProperty but creates the read-only wrapper. Read-only and writable
        /// properties must not share a member string, or the cast returns null.
        /// </summary>
        protected ReadOnlyI24Property<TDataType> InstantiateReadOnlyProperty<TDataType>([CallerMemberName] string property = "") where TDataType : I24DataType
        {
            var memberId = (MemberID)Attribute.GetCustomAttribute(GetType().GetProperty(property), typeof(MemberID));
            if (_memberRepository.ContainsKey(memberId.MemberString))
            {
                return _memberRepository[memberId.MemberString] as ReadOnlyI24Property<TDataType>;
            }
            else
            {
                var i24Property = new ReadOnlyI24Property<TDataType>(this, memberId.Level, memberId.ID, property + " of object " + this + ":" + Handle);
                _memberRepository.TryAdd(memberId.MemberString, i24Property);
                return i24Property;
            }
        }

        #endregion
    }
}
