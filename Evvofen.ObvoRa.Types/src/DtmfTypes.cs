namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Rfc2833 is 0 and so is the default.
    /// </summary>
    public enum DtmfTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Rfc2833")]
        Rfc2833 = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Info")]
        Info = 1,

        // Members the configuration objects use, added after the existing numbers.
        RFC2833 = 2,
    }
}
