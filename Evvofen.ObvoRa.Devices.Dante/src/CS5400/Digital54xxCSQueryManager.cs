/*
 * Exposes three template IDs of a query manager as UWORD I24 properties on members 3,0 to 3,2: the
 * current ID is read-only, while the restricted and unrestricted IDs can be written. Each property
 * is resolved by its own name through nameof. CS5400Objects creates one instance on a fixed handle
 * and registers it with the other station objects.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class Digital54xxCSQueryManager : QueryManager
    {
        public Digital54xxCSQueryManager(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID => ClassIDs.DigitalTemplateQueryManager; // 322;

        [MemberID(3, 0, MemberID.MemberTypes.Instance)]
        public ReadOnlyI24Property<UWORD> CurrentTemplateID => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentTemplateID));

        [MemberID(3, 1, MemberID.MemberTypes.Instance)]
        public I24Property<UWORD> RestrictedTemplateID => InstantiateProperty<UWORD>(nameof(RestrictedTemplateID));

        [MemberID(3, 2, MemberID.MemberTypes.Instance)]
        public I24Property<UWORD> UnrestrictedTemplateID => InstantiateProperty<UWORD>(nameof(UnrestrictedTemplateID));
    }
}
