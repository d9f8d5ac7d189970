using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Extends InputGainControl, so the member level 4 gain properties stay available and the
    /// ducking members are added at level 5.
    /// </summary>
    public class DuckableObjectInput : InputGainControl
    {
        /// <summary>
        /// The handle identifies this object instance on the device and is passed unchanged to the
        /// base class.
        /// </summary>
        public DuckableObjectInput(ushort handle) : base(handle)
        {
        }
        /// <summary>
        /// Returns the affective gain.
        /// </summary>
        [MemberID(5, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentGain => InstantiateReadOnlyProperty<evvofenDB2>();
        /// <summary>
        /// Reurns/Sets the Duckable object's duck-state.
        /// </summary>
        [MemberID(5, 1, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DuckState => InstantiateProperty<UBYTE>();
        /// <summary>
        /// Allows for a ducked object to have a different gain other than Ducked Gain Offset when ducked.
        /// </summary>
        [MemberID(5, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> DuckedGainOffset => InstantiateProperty<evvofenDB1>();
        /// <summary>
        /// This is the priority level of the duck or mute request (higher number has greater priority).
        /// </summary>
        [MemberID(5, 3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DuckPriority => InstantiateProperty<UBYTE>();
        /// <summary>
        /// This setting defines the priority of the duck.
        /// </summary>
        [MemberID(5, 4, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MutePriority => InstantiateProperty<UBYTE>();
        /// <summary>
        /// This is the time in seconds to fully duck an object.
        /// </summary>
        [MemberID(5, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenUSEC3> DuckTime => InstantiateProperty<evvofenUSEC3>();
        /// <summary>
        /// This is the time in seconds to fully release an object from ducking.
        /// </summary>
        [MemberID(5, 6, MemberID.MemberTypes.Property)]
        public I24Property<evvofenUSEC3> ReleaseTime => InstantiateProperty<evvofenUSEC3>();
    }
}
