/*
 * Two gender values, each displayed through a key resolved in ApplicationStrings.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum Genders
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Male")]
        Male = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Female")]
        Female = 1
    }
}
