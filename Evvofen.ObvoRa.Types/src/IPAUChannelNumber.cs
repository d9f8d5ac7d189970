/*
 * Channel selector numbered 0 to 16: value 0 is the general-purpose output, and 1 to 16 are
 * channels 1 to 8, each split into an A side and a B side.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum IPAUChannelNumber
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "GeneralPurposeOut")]
        GeneralPurposeOut = 0,

        /// <summary>
        /// For channel n, side A is 2n-1 and side B is 2n, so Ch3B = 6. To go back, the channel is
        /// (value+1)/2 in integer division, and the side is A when the value is odd. For example, 7
        /// gives channel 4 and is odd, so Ch4A; 6 gives channel 3 and is even, so Ch3B.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch1A")]
        Ch1A = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch1B")]
        Ch1B = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch2A")]
        Ch2A = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch2B")]
        Ch2B = 4,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch3A")]
        Ch3A = 5,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch3B")]
        Ch3B = 6,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch4A")]
        Ch4A = 7,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch4B")]
        Ch4B = 8,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch5A")]
        Ch5A = 9,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch5B")]
        Ch5B = 10,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch6A")]
        Ch6A = 11,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch6B")]
        Ch6B = 12,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch7A")]
        Ch7A = 13,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch7B")]
        Ch7B = 14,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch8A")]
        Ch8A = 15,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Ch8B")]
        Ch8B = 16
    }
}
