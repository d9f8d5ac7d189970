/*
 * Filter classes for equalizer settings; only 0 to 3 have Display resource keys, and the key for
 * ButterWorth is spelled Butterworth.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum EQClass
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Butterworth")]
        ButterWorth = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Bessel")]
        Bessel = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LinkwitzRiley")]
        LinkwitzRiley = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
        None = 3,

        // Members the configuration objects use, added after the existing numbers.
        AllPass = 4,
        BW = 5,
        /// <summary>
        /// A separate value from ButterWorth (0) whose name differs only in case, so a
        /// case-insensitive parse of either spelling is ambiguous.
        /// </summary>
        Butterworth = 6,
        Linkwitz = 7,
    }
}
