using Evvofen.Garrinor.I24.Types;

using System;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 SceneManager object
    /// </summary>
    public class SceneManager : ComplexObject
    {
        /// <summary>
        /// The class ID for a SceneManager
        /// </summary>
        public override ClassIDs ID => ClassIDs.SceneManager;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public SceneManager(ushort handle) : base(handle) { }

        #region Properties
        /// <summary>
        /// The total number of scenes in the device.
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> NumberOfScenes => InstantiateReadOnlyProperty<UWORD>(nameof(NumberOfScenes));
        /// <summary>
        /// Object handle for the most recently activated scene.
        /// </summary>
        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> LastActivatedScene => InstantiateProperty<aesOBJ_HANDLE>(nameof(LastActivatedScene));
        /// <summary>
        /// Object handle for the currently active schedule.
        /// </summary>
        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> CurrentlyActiveSchedule => InstantiateProperty<aesOBJ_HANDLE>(nameof(CurrentlyActiveSchedule));
        #endregion
    }
}
