/*
 * Describes an equalizer filter set as an I24 object with one writable bypass flag and two
 * read-only band counts, identified by ClassIDs.EQFilterSet.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class EQFilterSet : I24Object
    {
        public EQFilterSet(ushort handle) : base(handle)
        {
        }

        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> BypassState => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// The band counts are ReadOnlyI24Property, so callers can read them but get no setter
        /// here.
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> NumberOfGraphicBands => InstantiateReadOnlyProperty<UWORD>();
        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> NumberOfParametricBands => InstantiateReadOnlyProperty<UWORD>();

        public override ClassIDs ID => ClassIDs.EQFilterSet;
    }
}
