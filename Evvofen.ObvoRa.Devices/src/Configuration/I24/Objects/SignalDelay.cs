using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 Signal Delay object
    /// </summary>
    public class SignalDelay : AudioObjectOutput
    {
        /// <summary>
        /// The class ID for an I24 SignalDelay
        /// </summary>
        public override ClassIDs ID => ClassIDs.SignalDelay;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public SignalDelay(ushort handle) : base(handle) { }

        #region Properties
        /// <summary>
        /// Current delay time in microseconds
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<evvofenUSEC3> CurrentDelayTime => InstantiateProperty<evvofenUSEC3>(nameof(CurrentDelayTime));
        #endregion
    }
}
