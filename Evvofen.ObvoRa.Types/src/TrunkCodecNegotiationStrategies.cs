/*
 * Lists trunk codec negotiation strategies as values 0 to 3; Generous, value 0, is the default of
 * an unset field.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// MatchStrategyWithPreferenceOrder, value 3, has no Display name.
    /// </summary>
    public enum TrunkCodecNegotiationStrategies
    {
        [Display(Name = "Generous", ResourceType = typeof(ApplicationStrings))]
        Generous = 0,
        [Display(Name = "Greedy", ResourceType = typeof(ApplicationStrings))]
        Greedy = 1,
        [Display(Name = "Scrooge", ResourceType = typeof(ApplicationStrings))]
        Scrooge = 2,

        // Members the configuration objects use, added after the existing numbers.
        MatchStrategyWithPreferenceOrder = 3,
    }
}
