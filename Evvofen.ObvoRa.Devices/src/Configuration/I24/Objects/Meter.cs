using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// A level meter showing the amplitude of signal passing through the object
    /// </summary>
    public class Meter<TDataType> : UserInterface where TDataType : I24DataType
    {
        /// <summary>
        /// The class ID for an I24 Meter
        /// </summary>
        public override ClassIDs ID => ClassIDs.Meter;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public Meter(ushort handle) : base(handle) { }

        /// <summary>
        /// Internal representation of the level
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> LevelInternal => InstantiateProperty<UBYTE>(nameof(LevelInternal));
        /// <summary>
        /// Level data type
        /// </summary>
        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDATA_TYPE> SpecifiedDataType => InstantiateProperty<evvofenDATA_TYPE>(nameof(SpecifiedDataType));
        /// <summary>
        /// The level
        /// </summary>
        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<TDataType> Level => InstantiateProperty<TDataType>(nameof(Level));
    }
}
