/*
 * Query manager for the MS571D set, with the same shape as Digital54xxCSQueryManager. It uses
 * class ID 0x0142 and has three 16-bit template IDs: the current one is read-only, and the
 * restricted and unrestricted ones can be set.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Dante.MS571D
{
    public class Digital571DCSQueryManager : QueryManager
    {
        /// <summary>
        /// MS571DObjects constructs this object at handle 60100.
        /// </summary>
        public Digital571DCSQueryManager(ushort handle) 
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
