/*
 * Model values; 0 to 2 carry Display resource keys longer than their member names, while 3 to 7
 * carry none, so display text for them must come from elsewhere.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum MicModels
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "HorizontalFlushMount")]
        HFM = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "VerticalFlushMount")]
        VFM = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "HorizontalDesktopGooseneck")]
        HDTG = 2,

        // Members the configuration objects use, added after the existing numbers.
        EVVOFEN2Tx = 3,
        HandHeldMic = 4,
        NestledCapsuleSideMic = 5,
        NestledCapsuleTopMic = 6,
        SKM = 7,
    }
}
