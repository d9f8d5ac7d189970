/*
 * Lists nine text colors for takes, numbered 1 to 9, each with a Display name resolved as a key on
 * ApplicationStrings.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Numbering starts at 1, so default(TakeTextColor), the value of an unset field, is 0 and
    /// matches no named member; Enum.IsDefined returns false for it.
    /// </summary>
    public enum TakeTextColor
    {
        [Display(Name = "Black", ResourceType = typeof(ApplicationStrings))]
        Black = 1,
        [Display(Name = "White", ResourceType = typeof(ApplicationStrings))]
        White = 2,
        [Display(Name = "Red", ResourceType = typeof(ApplicationStrings))]
        Red = 3,
        [Display(Name = "Orange", ResourceType = typeof(ApplicationStrings))]
        Orange = 4,
        [Display(Name = "Yellow", ResourceType = typeof(ApplicationStrings))]
        Yellow = 5,
        [Display(Name = "Green", ResourceType = typeof(ApplicationStrings))]
        Green = 6,
        [Display(Name = "Blue", ResourceType = typeof(ApplicationStrings))]
        Blue = 7,
        [Display(Name = "Indigo", ResourceType = typeof(ApplicationStrings))]
        Indigo = 8,
        [Display(Name = "Violet", ResourceType = typeof(ApplicationStrings))]
        Violet = 9,
    }
}
