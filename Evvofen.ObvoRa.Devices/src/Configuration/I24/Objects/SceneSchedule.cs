using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 SceneSchedule object
    /// </summary>
    public class SceneSchedule : Schedule
    {
        /// <summary>
        /// The class ID for a SceneSchedule
        /// </summary>
        public override ClassIDs ID => ClassIDs.SceneSchedule;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public SceneSchedule(ushort handle) : base(handle) { }

        #region Properties
        /// <summary>
        /// Is the schedule currently active?
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<BOOLEAN> ActiveState => InstantiateReadOnlyProperty<BOOLEAN>(nameof(ActiveState));
        /// <summary>
        /// The scene to be activated at scheduled time
        /// </summary>
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> Scene => InstantiateProperty<aesOBJ_HANDLE>(nameof(Scene));
        /// <summary>
        /// The first date in a date range when the schedule will be in effect
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenMJDATE> StartDate => InstantiateProperty<evvofenMJDATE>(nameof(StartDate));
        /// <summary>
        /// The last date in a date range when the schedule will be in effect
        /// </summary>
        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<evvofenMJDATE> StopDate => InstantiateProperty<evvofenMJDATE>(nameof(StopDate));
        #endregion
    }
}
