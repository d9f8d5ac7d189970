/*
 * Numbering schemes stored as int, which is the enum default written out; only 0 and 1 have
 * Display resource keys, and 2 to 7 have none.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum ObvoRaNumberingScheme : int
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "sm32Group")]
        sm32Group = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "sm16Group")]
        sm16Group = 1,

        // Members the configuration objects use, added after the existing numbers.
        BhHandle = 2,
        Legacy = 3,
        NewIei = 4,
        Normal = 5,
        Ug3 = 6,
        VirtuaLink = 7,
    }
}
