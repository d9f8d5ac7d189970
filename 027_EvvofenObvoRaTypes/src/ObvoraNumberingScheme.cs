namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Member names and display keys are lowercase; sm32Group is 0 and the default.
    /// </summary>
    public enum ObvoRaNumberingScheme : int
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "sm32Group")]
        sm32Group = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "sm16Group")]
        sm16Group = 1
    }
}
