/*
 * Lists soundcard kinds as integers 0 to 23; members 0 to 5 carry Display names resolved as keys
 * on ApplicationStrings, while 6 to 23 have no Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Zero is None, so an unset field of this type reads as None; NONE is the separate value 20,
    /// so code must compare against the exact member it means.
    /// </summary>
    public enum SoundcardTypes
    {
        [Display(Name = "None", ResourceType = typeof(ApplicationStrings))]
        None = 0,
        /// <summary>
        /// Each Display Name here equals its member name, so the resource key matches the
        /// identifier.
        /// </summary>
        [Display(Name = "CobranetSoundcard8Channel", ResourceType = typeof(ApplicationStrings))]
        CobranetSoundcard8Channel = 1,
        [Display(Name = "CobranetSoundcard16Channel", ResourceType = typeof(ApplicationStrings))]
        CobranetSoundcard16Channel = 2,
        [Display(Name = "DanteSoundcard8Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard8Channel = 3,
        [Display(Name = "DanteSoundcard16Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard16Channel = 4,
        [Display(Name = "DanteSoundcard32Channel", ResourceType = typeof(ApplicationStrings))]
        DanteSoundcard32Channel = 5,

        // Members the configuration objects use, added after the existing numbers.
        Adat = 6,
        Cobranet = 7,
        CobranetRedundant = 8,
        DANTE_32 = 9,
        DANTE_64 = 10,
        DANTE_MADI = 11,
        Dante = 12,
        DanteCobranet = 13,
        Default = 14,
        DualCore = 15,
        HDSoundcardCobranetPrimary = 16,
        HDSoundcardCobranetSecondary = 17,
        HDSoundcardDantePrimary = 18,
        HDSoundcardDanteSecondary = 19,
        NONE = 20,
        NON_REDUNDANT = 21,
        REDUNDANT = 22,
        Synchronous = 23,
    }
}
