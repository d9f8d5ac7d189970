/*
 * Query manager object with class ID 0x0142 that exposes three 16-bit template IDs in group 3. The
 * current ID is read-only; the restricted and unrestricted IDs can be set.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400
{
    public class Digital54xxCSQueryManager : QueryManager
    {
        /// <summary>
        /// CS5400Objects constructs this object at handle 60100.
        /// </summary>
        public Digital54xxCSQueryManager(ushort handle) 
            : base(handle)
        {
        }

        public override ClassIDs ID => (ClassIDs)0x0142;

        [MemberID(3, 0)]
        public ReadOnlyI24Property<UWORD> CurrentTemplateID => InstantiateReadOnlyProperty<UWORD>();

        [MemberID(3, 1)]
        public I24Property<UWORD> RestrictedTemplateID => InstantiateProperty<UWORD>();

        [MemberID(3, 2)]
        public I24Property<UWORD> UnrestrictedTemplateID => InstantiateProperty<UWORD>();

    }
}
