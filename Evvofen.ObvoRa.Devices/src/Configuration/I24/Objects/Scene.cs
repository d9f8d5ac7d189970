using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 Scene object
    /// </summary>
    public class Scene : I24Object
    {
        /// <summary>
        /// The class ID for a Scene
        /// </summary>
        public override ClassIDs ID => ClassIDs.Scene;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public Scene(ushort handle) : base(handle) { }
        #region Properties
        /// <summary>
        /// A flag indicating the active state of the scene. TRUE indicates an active scene.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ActiveState => InstantiateProperty<BOOLEAN>(nameof(ActiveState));
        #endregion
        #region Events
        /// <summary>
        /// Activates a scene
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Event)]
        public Activate ActivateEvent => InstantiateEvent<Activate>(nameof(ActivateEvent));
        /// <summary>
        /// Deactivates a scene
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Event)]
        public Deactivate DeactivateEvent => InstantiateEvent<Deactivate>(nameof(DeactivateEvent));
        #endregion
    }
}
