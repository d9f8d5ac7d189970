using Evvofen.Garrinor.I24.Types;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Implements a push-button radio that is operated by a GPIO
    /// </summary>
    public class Selector : UserInterface
    {
        /// <summary>
        /// The class ID for an I24 Selector
        /// </summary>
        public override ClassIDs ID => ClassIDs.Selector;
        /// <summary>
        /// Constructor for an I24 object with the supplied handle
        /// </summary>
        /// <param name="handle"></param>
        public Selector(ushort handle) : base(handle) { }

        /// <summary>
        /// The selection
        /// </summary>
        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> Selection => InstantiateProperty<UWORD>(nameof(Selection));
    }
}
