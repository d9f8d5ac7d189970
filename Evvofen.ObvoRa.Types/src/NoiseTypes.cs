namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Pink is 0 and so is the default.
    /// </summary>
    public enum NoiseTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Pink")]
        Pink = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "White")]
        White = 1,

        // Members the configuration objects use, added after the existing numbers.
        PinkNoise = 2,
        WhiteNoise = 3,
        // The noise type of the Obsania masking channel, which makes no noise of its own.
        Off = 4,
    }
}
