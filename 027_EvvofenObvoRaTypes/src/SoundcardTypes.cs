using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// None is 0, so a default or unset value means no sound card; the other members each name one
    /// card model and channel count.
    /// </summary>
    public enum SoundcardTypes
    {
        [Display(Name = "None", ResourceType = typeof(ApplicationStrings))]
        None = 0,
        [Display(Name = "CobranetSoundcard8Channel", ResourceType = typeof(ApplicationStrings))]
        CobranetSoundcard8Channel = 1,
        [Display(Name = "CobranetSoundcard16Channel", ResourceType = typeof(ApplicationStrings))]
        CobranetSoundcard16Channel = 2,
        [Display(Name = "DanteSoundcard8Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard8Channel = 3,
        [Display(Name = "DanteSoundcard16Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard16Channel = 4,
        [Display(Name = "DanteSoundcard32Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard32Channel = 5,
    }
}
