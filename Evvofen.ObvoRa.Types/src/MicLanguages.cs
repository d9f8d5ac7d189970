/*
 * Pairs a set of culture-name constants with a language enum; nothing here links the two, so any
 * mapping between them must be written by hand.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Each constant is a language-region culture tag such as en-US, usable where a culture name
    /// string is expected.
    /// </summary>
    public static class MicLanguageCodes
    {
        public const string Chinese = "zh-CN";

        public const string French = "fr-FR";

        public const string German = "de-DE";

        public const string Spanish = "es-ES";

        public const string Korean = "ko-KR";

        public const string English = "en-US";
    }

    /// <summary>
    /// The numbers follow a different order from the constants above. January2008 (6) has neither a
    /// constant nor a Display key, so any mapping must handle it.
    /// </summary>
    public enum MicLanguages
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "English")]
        English = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "French")]
        French = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Spanish")]
        Spanish = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "German")]
        German = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Chinese")]
        Chinese = 4,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Korean")]
        Korean = 5,

        // Members the configuration objects use, added after the existing numbers.
        January2008 = 6,
    }
}
