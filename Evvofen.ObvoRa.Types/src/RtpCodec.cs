/*
 * Codec choices for RTP audio; 0 to 6 carry Display keys, and Slin (7) does not.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum RtpCodec
    {
        /// <summary>
        /// The values are positions, not RTP payload types: PCMU at 0 happens to match its static
        /// payload type, but PCMA at 1 and G722 at 2 differ from their payload types 8 and 9.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "PCMU")]
        PCMU = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "PCMA")]
        PCMA = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "G722")]
        G722 = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IEDPCM")]
        IEDPCM = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IEDPCMSW")]
        IEDPCMSW = 4,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IEDPCM16")]
        IEDPCM16 = 5,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IEDPCM32")]
        IEDPCM32 = 6,

        // Members the configuration objects use, added after the existing numbers.
        Slin = 7,
    }
}
