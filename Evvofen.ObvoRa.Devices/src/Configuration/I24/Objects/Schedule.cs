using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 Schedule object
    /// </summary>
    public class Schedule : I24Object
    {
        /// <summary>
        /// The class ID for a Schedule
        /// </summary>
        public override ClassIDs ID => ClassIDs.Schedule;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public Schedule(ushort handle) : base(handle) { }

        #region Properties
        /// <summary>
        /// The days of week when the schedule goes into effect ORed together
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DaysOfWeek => InstantiateProperty<UBYTE>(nameof(DaysOfWeek));
        /// <summary>
        /// The time of day the schedule goes into effect in 24 hour time
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> StartTime => InstantiateProperty<UWORD>(nameof(StartTime));
        /// <summary>
        /// The time of day the schedule terminates in 24 hour time
        /// </summary>
        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> StopTime => InstantiateProperty<UWORD>(nameof(StopTime));
        #endregion
    }
}
