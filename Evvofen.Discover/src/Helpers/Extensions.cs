/*
 * Shows a device by its best available identifier and round-trips a MAC-to-IP mapping through a
 * flat string; Deserialize reads the format Serialize writes.
 */
using Evvofen.ObvoRa.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Xml.Linq;

namespace Evvofen.Discover.Helpers
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns Description, then Mac, then the IP text, or null when all are null; an instance
        /// ToString wins over extension syntax, so call this as Extensions.ToString(device).
        /// </summary>
        public static string ToString(this IDevice device)
        {
            return device.Description ?? device.Mac ?? device.IP?.ToString();
        }

        public static string Serialize(this IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> mapping)
        {
            var sb = new StringBuilder();
            foreach (var pair in mapping)
                sb.Append(pair.Key)
                  .Append('/')
                  .Append(pair.Value)
                  .Append(';');
            return sb.ToString();
        }

        public static IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> Deserialize(this string mapping)
        {
            var list = new List<KeyValuePair<PhysicalAddress, IPAddress>>();

            if (string.IsNullOrEmpty(mapping))
                return list;

            // Empty pieces are dropped, so null, "" or ";;" give an empty list; a bad MAC or IP
            // throws FormatException, and an entry with no '/' throws IndexOutOfRangeException.
            list.AddRange(mapping.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(keyValues => new
                {
                    keyValues,
                    mac = PhysicalAddress.Parse(keyValues[0])
                })
                .Select(a => new
                {
                    a,
                    ip = IPAddress.Parse(a.keyValues[1])
                })
                .Select(a => new KeyValuePair<PhysicalAddress, IPAddress>(a.a.mac, a.ip)));

            return list;
        }

    }
}
