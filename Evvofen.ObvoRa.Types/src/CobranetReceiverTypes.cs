/*
 * Receiver modes held as fixed numbers, so stored values keep their meaning only while the
 * existing numbers stay unchanged. Values 0 to 4 carry Display attributes whose Name is a key into
 * the ApplicationStrings resources. Values 5 to 9 carry none, so code that reads display text
 * needs a fallback for them.
 */
namespace Evvofen.ObvoRa.Types
{
    using System.ComponentModel.DataAnnotations;

    public enum CobranetReceiverTypes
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
        Breakout = 5,
        Disabled = 6,
        Multicast = 7,
        None = 8,
        Unicast = 9,
    }
}
