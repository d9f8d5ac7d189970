using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// Udp is 0 here, the reverse of the trunk register transport order.
    /// </summary>
    public enum SipTransportTypes
    {
        [Display(Name = "Udp", ResourceType = typeof(ApplicationStrings))]
        Udp = 0,
        [Display(Name = "Tcp", ResourceType = typeof(ApplicationStrings))]
        Tcp = 1,

        // Members the configuration objects use, added after the existing numbers.
        UDP = 2,
    }
}
