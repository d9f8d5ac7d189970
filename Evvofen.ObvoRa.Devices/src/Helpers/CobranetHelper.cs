using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Helpers
{
    /// <summary>
    /// CobraNet addressing mode. A CobraNet interface takes its address from BOOTP/DHCP when its
    /// static IP is 0.0.0.0, and uses the static IP and mask otherwise.
    /// </summary>
    public static class CobranetHelper
    {
        public static async Task<bool> GetIsDynamicAsync(ICobranetDevice device)
        {
            IPAddress staticIp = await device.Mib.StaticIP.GetAsync().ConfigureAwait(false);
            return staticIp == null || staticIp.Equals(IPAddress.Any);
        }

        /// <summary>
        /// Dynamic clears the static IP. Static keeps the address in use: the current IP and mask
        /// become the static ones.
        /// </summary>
        public static async Task SetIsDynamicAsync(ICobranetDevice device, bool isDynamic)
        {
            if (isDynamic)
            {
                await device.Mib.StaticIP.SetAsync(IPAddress.Any).ConfigureAwait(false);
                return;
            }

            IPAddress currentIp = await device.Mib.CurrentIP.GetAsync().ConfigureAwait(false);
            IPAddress currentMask = await device.Mib.CurrentSubnetMask.GetAsync().ConfigureAwait(false);
            await device.Mib.StaticSubnetMask.SetAsync(currentMask).ConfigureAwait(false);
            await device.Mib.StaticIP.SetAsync(currentIp).ConfigureAwait(false);
        }
    }
}
