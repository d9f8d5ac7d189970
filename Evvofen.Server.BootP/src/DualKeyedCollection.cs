using System.Net;
using System.Linq;
using System.Collections.Generic;
using System.Net.NetworkInformation;


namespace Evvofen.Server.BootP
{
    /// <summary>
    /// Dual indexed by IP and MAC, internally stores both indicies along side the other rather than having to index nested objects (faster)
    /// </summary>
    internal class DualKeyedCollection
    {
        // Primary key is the IP
        private Dictionary<IPAddress, PhysicalAddress> MACs;
        // Secondary key is the MAC which gets translated into the IP address
        private Dictionary<PhysicalAddress, IPAddress> IPs;

        /// <summary>
        /// Both dictionaries must always hold the same pairs in opposite directions; every add and
        /// remove updates both.
        /// </summary>
        public IEnumerable<IPAddress> IPAddresses { get { return MACs.Keys; } }
        public IEnumerable<PhysicalAddress> MACAddresses { get { return IPs.Keys; } }


        public IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> MAC2IP { get { return IPs.AsEnumerable(); } }
        public IEnumerable<KeyValuePair<IPAddress, PhysicalAddress>> IP2MAC { get { return MACs.AsEnumerable(); } }

        public DualKeyedCollection()
        {
            MACs = new Dictionary<IPAddress, PhysicalAddress>();
            IPs = new Dictionary<PhysicalAddress, IPAddress>();
        }

        public void Clear()
        {
            MACs.Clear();
            IPs.Clear();
        }

        public PhysicalAddress this[IPAddress key]
        {
            get 
            {
                // A missing key returns null instead of throwing, which callers use as the "free"
                // or "unknown" test.
                if (MACs.ContainsKey(key))
                    return MACs[key];
                else
                    return null;
            }
        }

        public IPAddress this[PhysicalAddress key]
        {
            get
            {
                if (IPs.ContainsKey(key))
                    return IPs[key];
                else
                    return null;
            }
        }

        public bool Add(IPAddress ip, PhysicalAddress mac)
        {
            // Both the IP and the MAC are checked so the two halves stay in step.
            if (MACs.ContainsKey(ip) || IPs.ContainsKey(mac))
                return false;
            else
            {
                MACs.Add(ip, mac);
                IPs.Add(mac, ip);

                return true;
            }
        }

        public bool Add(PhysicalAddress mac, IPAddress ip)
        {
            // Both the MAC and the IP are checked so the two halves stay in step.
            if (IPs.ContainsKey(mac) || MACs.ContainsKey(ip))
                return false;
            else
            {
                IPs.Add(mac, ip);
                MACs.Add(ip, mac);

                return true;
            }
        }

        public bool Remove(IPAddress ip)
        {
            if (!MACs.ContainsKey(ip))
                return false;
            else
            {
                var mac = MACs[ip];
                MACs.Remove(ip);
                IPs.Remove(mac);

                return true;
            }
        }

        public bool Remove(PhysicalAddress mac)
        {
            if (!IPs.ContainsKey(mac))
                return false;
            else
            {
                var ip = IPs[mac];
                IPs.Remove(mac);
                MACs.Remove(ip);

                return true;
            }
        }
    }
}
