/*
 * Lists SIP configuration modes as integers 0 to 8; only the first three carry Display names,
 * resolved as keys on ApplicationStrings.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Zero is InternalOnly, so an unset field of this type reads as InternalOnly.
    /// </summary>
    public enum SipConfigurationModes
    {
        [Display(Name = "InternalOnly", ResourceType = typeof(ApplicationStrings))]
        InternalOnly = 0,
        [Display(Name = "ExternalViaExtensions", ResourceType = typeof(ApplicationStrings))]
        ExternalViaExtensions = 1,
        [Display(Name = "ExternalViaTrunking", ResourceType = typeof(ApplicationStrings))]
        ExternalViaTrunking = 2,

        // Members the configuration objects use, added after the existing numbers.
        Advanced = 3,
        DevicesViaKsu = 4,
        DevicesViaPbx = 5,
        ExtensionViaExternalPbx = 6,
        NotConfigured = 7,
        EachVacsServer = 8,
    }
}
