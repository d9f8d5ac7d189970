/*
 * Transmitter modes numbered 0 to 13, with Display resource keys on 0 to 4 only. BGM (1) and Bgm
 * (5) are separate values whose names differ just by case. A case-insensitive name parse cannot
 * tell them apart reliably, while the numbers and exact-case names keep them distinct.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum CobranetTransmitterTypes
    {
        [Display(ResourceType = typeof(ApplicationStrings), Name = "LocalOnly")]
        LocalOnly = 0,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Bgm")]
        BGM = 1,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "RemoteOrLocal")]
        RemoteOrLocal = 2,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "RemoteOnly")]
        RemoteOnly = 3,

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Unused")]
        Unused = 4,

        // Members the configuration objects use, added after the existing numbers.
        Bgm = 5,
        BgmOrDigitalMic = 6,
        Dante = 7,
        Disabled = 8,
        FeedType = 9,
        Multicast = 10,
        None = 11,
        Remote = 12,
        RemoteBackup = 13,
    }
}
