/*
 * Describes a query-manager object holding three UWORD template ID properties in member group 3.
 * MS571CObjects creates it with handle 60100 and registers it in its object table under that
 * handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;

namespace Evvofen.ObvoRa.Devices.MS571C
{
    public class Digital571CSQueryManager : QueryManager
    {
        /// <summary>
        /// Only the handle is set here; the class ID comes from the ID override below.
        /// </summary>
        public Digital571CSQueryManager(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID
        {
            get
            {
                return ClassIDs.Digital550CSQueryManager;
            }
        }

        /// <summary>
        /// CurrentTemplateID can only be read, while the restricted and unrestricted IDs beside it
        /// can also be set.
        /// </summary>
        [MemberID(3, 0, Configuration.I24.MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<Evvofen.Garrinor.I24.Types.UWORD> CurrentTemplateID
        {
            get
            {
                return InstantiateReadOnlyProperty<Evvofen.Garrinor.I24.Types.UWORD>("CurrentTemplateID");
            }
        }

        [MemberID(3, 1, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> RestrictedTemplateID
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>("RestrictedTemplateID");
            }
        }
        [MemberID(3, 2, Configuration.I24.MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.UWORD> UnrestrictedTemplateID
        {
            get
            {
                return InstantiateProperty<Evvofen.Garrinor.I24.Types.UWORD>("UnrestrictedTemplateID");
            }
        }
    }
}
