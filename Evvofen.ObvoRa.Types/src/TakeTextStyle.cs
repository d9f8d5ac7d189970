/*
 * Defines take text styles as bit flags, so one value can hold several styles.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Flags lets ToString list combined members; each member is a distinct power of two, so Bold |
    /// Underlined is 1 + 4 = 5 and HasFlag(Underlined) on 5 is true.
    /// </summary>
    [System.Flags]
    public enum TakeTextStyle
    {
        [Display(Name = "None", ResourceType = typeof(ApplicationStrings))]
        None = 0,
        [Display(Name = "Bold", ResourceType = typeof(ApplicationStrings))]
        Bold = 1,
        /// <summary>
        /// The resource key is Italic while the member is Italics.
        /// </summary>
        [Display(Name = "Italic", ResourceType = typeof(ApplicationStrings))]
        Italics = 2,
        [Display(Name = "Underlined", ResourceType = typeof(ApplicationStrings))]
        Underlined = 4,
        [Display(Name = "Superscript", ResourceType = typeof(ApplicationStrings))]
        Superscript = 8,
        [Display(Name = "Subscript", ResourceType = typeof(ApplicationStrings))]
        Subscript = 16,
        [Display(Name = "RightJustified", ResourceType = typeof(ApplicationStrings))]
        RightJustified = 32,
        [Display(Name = "Centered", ResourceType = typeof(ApplicationStrings))]
        Centered = 64,
        [Display(Name = "LeftJustified", ResourceType = typeof(ApplicationStrings))]
        LeftJustified = 128,
    }
}
