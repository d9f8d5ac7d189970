namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Flags-like values: Both is 3, the sum of Audio 1 and Visual 2, so no member is 0 and a
    /// default value names none of them.
    /// </summary>
    public enum AudioVisual
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Audio")]
        Audio = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Visual")]
        Visual = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Both")]
        Both = 3,

        // Members the configuration objects use, added after the existing numbers.
        Sound = 4,
        VisualOnly = 5,
    }
}
