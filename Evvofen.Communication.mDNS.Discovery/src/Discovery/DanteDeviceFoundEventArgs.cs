/*
 * Immutable event data pairing a responding device's IP address string with its name, raised by
 * MdnsDiscoveryServer.
 */
using System;

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    public class DanteDeviceFoundEventArgs: EventArgs {
        public DanteDeviceFoundEventArgs(string ip, string danteName) {
            this.IPAddress = ip;
            this.DanteName = danteName;
        }
        public string IPAddress { get; }
        public string DanteName {  get; }
    }
}
