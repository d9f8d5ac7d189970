/*
 * Serves one station's template IDs as 16-bit device properties. The current ID can only be read,
 * while the restricted and unrestricted IDs can also be written.
 */
namespace Evvofen.ObvoRa.Devices.CS550
{
    using Configuration.I24;
    using Configuration.I24.Objects.Mics;
    using Evvofen.Garrinor.I24.Types;

    /// <summary>
    /// Query manager for this station, adding the template IDs as members 3.0 to 3.2.
    /// </summary>
    public class Digital550CSQueryManager : QueryManager
    {
        public Digital550CSQueryManager(ushort handle) : base(handle)
        {
        }

        /// <summary>
        /// Overriding ID makes this object report its own class ID instead of the base query
        /// manager's.
        /// </summary>
        public override ClassIDs ID => ClassIDs.Digital550CSQueryManager;

        /// <summary>
        /// Read-only, so client code can observe the current template but cannot select it through
        /// this property.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentTemplateID => this.InstantiateReadOnlyProperty<UWORD>("CurrentTemplateID");

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> RestrictedTemplateID => this.InstantiateProperty<UWORD>("RestrictedTemplateID");

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> UnrestrictedTemplateID => this.InstantiateProperty<UWORD>("UnrestrictedTemplateID");
        }
}
