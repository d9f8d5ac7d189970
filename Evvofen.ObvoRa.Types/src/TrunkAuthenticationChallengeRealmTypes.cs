/*
 * Lists trunk authentication challenge realm types; AutoTo, value 0, is the default of an unset
 * field.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Only the first three members carry Display names; UserProvided, value 3, has none.
    /// </summary>
    public enum TrunkAuthenticationChallengeRealmTypes
    {
        [Display(Name = "AutoTo", ResourceType = typeof(ApplicationStrings))]
        AutoTo = 0,
        [Display(Name = "AutoFrom", ResourceType = typeof(ApplicationStrings))]
        AutoFrom = 1,
        [Display(Name = "Custom", ResourceType = typeof(ApplicationStrings))]
        Custom = 2,

        // Members the configuration objects use, added after the existing numbers.
        UserProvided = 3,
    }
}
