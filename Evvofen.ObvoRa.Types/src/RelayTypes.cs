namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Solid is 0 and the default; the other members are Momentary and Pulsating.
    /// </summary>
    public enum RelayTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Solid")]
        Solid = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Momentary")]
        Momentary = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Pulsating")]
        Pulsating = 2,

        // Members the configuration objects use, added after the existing numbers.
        NoneSelected = 3,
    }
}
