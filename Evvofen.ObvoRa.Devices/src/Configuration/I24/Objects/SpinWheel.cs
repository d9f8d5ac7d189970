using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// A push-button radio whose action results in an increase in the whole number by exactly one decade
    /// </summary>
    public class SpinWheel<TDataType> : UserInterface where TDataType : I24DataType
    {
        /// <summary>
        /// The class ID for an I24 SpinWheel
        /// </summary>
        public override ClassIDs ID => ClassIDs.SpinWheel;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public SpinWheel(ushort handle) : base(handle) { }

        /// <summary>
        /// Internal representation of the last bump
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> LastBumpInternal => InstantiateProperty<UBYTE>(nameof(LastBumpInternal));
        /// <summary>
        /// Level data type
        /// </summary>
        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDATA_TYPE> SpecifiedDataType => InstantiateProperty<evvofenDATA_TYPE>(nameof(SpecifiedDataType));
        /// <summary>
        /// The last bump
        /// </summary>
        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<TDataType> LastBump => InstantiateProperty<TDataType>(nameof(LastBump));
    }
}
