namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Disabled is 5, not 0; an uninitialised EQType means Peaking, which is active.
    /// </summary>
    public enum EQType
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Peaking")]
        Peaking = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Notch")]
        Notch = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "HiPass")]
        HiPass = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LoPass")]
        LoPass = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "AllPass")]
        AllPass = 4,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Disabled")]
        Disabled = 5
    }
}
