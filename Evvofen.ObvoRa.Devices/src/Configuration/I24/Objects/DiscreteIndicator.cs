/*
 * Declares a UserInterface object that reports ClassIDs.DiscreteIndicator, forwards its handle to
 * the base and exposes one writable UWORD property, Indication, at MemberID (2, 0).
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{

	public class DiscreteIndicator : UserInterface
	{
        public override ClassIDs ID => ClassIDs.DiscreteIndicator;

        public DiscreteIndicator(ushort handle) : base(handle)
        { }

        #region Properties

        [MemberID(2, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> Indication => InstantiateProperty<UWORD>("Indication");

        #endregion Properties
    }
}
