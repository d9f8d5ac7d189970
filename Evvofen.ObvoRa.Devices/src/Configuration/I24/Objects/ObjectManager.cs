using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

using System;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for the I24 Object Manager
    /// </summary>
    public class ObjectManager : I24Object
    {
        /// <summary>
        /// The class ID for an ObjectManager
        /// </summary>
        public override ClassIDs ID => ClassIDs.ObjectManager;
        /// <summary>
        /// Constructor accepting the I24 Object handle
        /// </summary>
        public ObjectManager(ushort handle) : base(handle)
        { }

        #region Properties
        /// <summary>
        /// Percentage of object list used - only valid after ModifyMode is activated
        /// </summary>
        [MemberID(1, 0, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO2> ResourceUsage => InstantiateProperty<evvofenRATIO2>(nameof(ResourceUsage));
        /// <summary>
        /// Number of writable objects in device
        /// </summary>
        [MemberID(1, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ObjectCapacity => InstantiateProperty<UWORD>(nameof(ObjectCapacity));
        /// <summary>
        /// Number of objects in device.
        /// </summary>
        [MemberID(1, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ObjectUsage => InstantiateProperty<UWORD>(nameof(ObjectUsage));
        /// <summary>
        /// Remaining object capacity
        /// </summary>
        [MemberID(1, 3, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> RemainingObjectCapacity => InstantiateProperty<UWORD>(nameof(RemainingObjectCapacity));
        #endregion

        #region Methods
        /// <summary>
        /// Adds a new object
        /// </summary>
        [MemberID(1, 3, MemberID.MemberTypes.Method)]
        public AddObject AddObjectMethod => InstantiateMethod<AddObject>(nameof(AddObjectMethod));
        /// <summary>
        /// Deletes an existing object
        /// </summary>
        [MemberID(1, 4, MemberID.MemberTypes.Method)]
        public DeleteObject DeleteObjectMethod => InstantiateMethod<DeleteObject>(nameof(DeleteObjectMethod));

        /// <summary>
        /// Returns the object's serial number
        /// </summary>
        [MemberID(2, 2, MemberID.MemberTypes.Method)]
        public SerialNumberQuery SerialNumberQueryMethod => InstantiateMethod<SerialNumberQuery>(nameof(SerialNumberQueryMethod));
        #endregion
    }
}
