using System.Net;

namespace Evvofen.Discover.Helpers
{
    public static class SortHelper
    {
        public static string GetSortableIpAddress(string ipAddress)
        {
            try
            {
                if (ipAddress == null) return null;
                if (!IPAddress.TryParse(ipAddress, out var address)) return null;
                var bytes = address.GetAddressBytes();
                // Only four bytes are read, so an IPv6 address yields just its first four bytes.
                return $"{bytes[0]:D3}.{bytes[1]:D3}.{bytes[2]:D3}.{bytes[3]:D3}";
            }
            catch
            {
                return null;
            }
        }
    }
}
