namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Off is 0 and the default.
    /// </summary>
    public enum LogicStates
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Off")]
        Off = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "On")]
        On = 1,

        // Members the configuration objects use, added after the existing numbers.
        NC = 2,
        NO = 3,
        OFF = 4,
        ON = 5,
    }
}
