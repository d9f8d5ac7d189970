/*
 * Represents an amplifier card as a ComplexObject with a card number, an enable flag, a bridge
 * mode and a read-only model string. A helper reads that string and turns it into the AmpModel
 * enum.
 */
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class IpauCard : ComplexObject
    {
        public IpauCard(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID => ClassIDs.IpauCard;
        public enum AmpModel
        {
            Off,
            IEDT6412,
            IEDT6002,
            IEDT6482,
            None,
            IEDT6411,
            IEDT6471,
            IEDT6472,
            IEDT6441,
            IEDT6481,
            Unknown

        }

        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> CardNumber => InstantiateProperty<UBYTE>();
        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> AmpEnable => InstantiateProperty<BOOLEAN>();
        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> BridgeMode => InstantiateProperty<UBYTE>();
        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<STRING> ActualAmpModel => InstantiateReadOnlyProperty<STRING>();
        public async Task<AmpModel> GetActualAmpModelAsync()
        {
            string val = (await ActualAmpModel.GetAsync().ConfigureAwait(false)).Value;
            // Enum.Parse matches the text case-sensitively by member name, so "IEDT6412" gives
            // AmpModel.IEDT6412. A numeric string is also accepted, so "3" gives IEDT6482. Text
            // that matches no member throws ArgumentException instead of returning Unknown.
            return (AmpModel)System.Enum.Parse(typeof(AmpModel), val);
        }
    }
}
