using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// The label key names the shown text while the member name can differ, so FME appears under
    /// the key MicOnly.
    /// </summary>
    public enum SidekickType
    {
        [Display(Name = "None", ResourceType = typeof(ApplicationStrings))]
        None = 0,
        [Display(Name = "MicOnly", ResourceType = typeof(ApplicationStrings))]
        FME = 1,
        [Display(Name = "FourButtonMic", ResourceType = typeof(ApplicationStrings))]
        Sidekick = 2,

        // Members the configuration objects use, added after the existing numbers.
        Six_Button = 3,
    }
}
