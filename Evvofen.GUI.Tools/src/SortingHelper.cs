/*
 * Builds a string sort key from an IP address's bytes, each padded to three digits.
 */
using System.Linq;
using System.Net;

namespace Evvofen.GUI.Tools
{
    public static class SortingHelper
    {
        public static string Sortify(IPAddress val) 
        {
            if (val != null)
            {
                byte[] d = val.GetAddressBytes();
                return d.Aggregate(string.Empty, (current, b) => current + b.ToString("000"));
            }
            // A null address gives an empty key.
            return string.Empty;
        }
    }
}
