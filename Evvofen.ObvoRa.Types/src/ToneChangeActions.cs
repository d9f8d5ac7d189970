using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Edit is 0, so an unset action reads as Edit.
    /// </summary>
    public enum ToneChangeActions
    {
        [Display(Name = "Edit", ResourceType = typeof(ApplicationStrings))]
        Edit = 0,
        [Display(Name = "Delete", ResourceType = typeof(ApplicationStrings))]
        Delete = 1,

        // Members the configuration objects use, added after the existing numbers.
        Undefined = 2,
        EnableTone = 3,
        RemoveTone = 4,
    }
}
