/*
 * Gives each equalizer and filter kind a fixed integer value. Members 0 to 5 carry Display
 * attributes whose names are keys into ApplicationStrings. Members from 6 upward have no
 * attribute, so no localized name is attached to them.
 */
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
        Disabled = 5,

        // Members the configuration objects use, added after the existing numbers.
        AdvHighpass = 6,
        AdvLowpass = 7,
        AdvParametricEq = 8,
        AdvSixBandEq = 9,
        /// <summary>
        /// Allpass (10) is a separate member from AllPass (4), and the names differ only in case,
        /// so match names with case-sensitive comparison.
        /// </summary>
        Allpass = 10,
        BassLifter = 11,
        ChannelDelay = 12,
        GainLevel = 13,
        HPass36 = 14,
        Hi_Pass = 15,
        /// <summary>
        /// HighPass, Highpass and Hi_Pass are three distinct numbers (16, 17, 15), and LowPass,
        /// Lowpass and Lo_Pass likewise (22, 23, 21).
        /// </summary>
        HighPass = 16,
        Highpass = 17,
        Hpf = 18,
        LPass24 = 19,
        Linear = 20,
        Lo_Pass = 21,
        LowPass = 22,
        Lowpass = 23,
        Lpf = 24,
        None = 25,
        Normal = 26,
        Parametric = 27,
        Peak = 28,
        Peq = 29,
        VEm = 30,
        Xover = 31,
    }
}
