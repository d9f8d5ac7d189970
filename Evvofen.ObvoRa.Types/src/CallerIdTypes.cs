namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Pid is 0, so an unset value reads as Pid rather than None.
    /// </summary>
    public enum CallerIdTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Pid")]
        Pid = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Rpid")]
        Rpid = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "None")]
        None = 2,

        // Members the configuration objects use, added after the existing numbers.
        Raw = 3,
    }
}
