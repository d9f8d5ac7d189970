/*
 * Lists the two trunk register transports with Display names; Tcp is 0, so an unset field reads
 * Tcp.
 */
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.Types
{
    public enum TrunkAuthenticationRegisterTransports
    {
        [Display(Name = "Tcp", ResourceType = typeof(ApplicationStrings))]
        Tcp = 0,
        [Display(Name = "Udp", ResourceType = typeof(ApplicationStrings))]
        Udp = 1,
    }
}
