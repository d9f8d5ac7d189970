/*
 * Lists the two trunk authentication schemes with Display names; Digest is 0 and so the default
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    public enum TrunkAuthenticationSchema
    {
        [Display(Name = "Digest", ResourceType = typeof(ApplicationStrings))]
        Digest = 0,
        [Display(Name = "Basic", ResourceType = typeof(ApplicationStrings))]
        Basic = 1,
    }
}
