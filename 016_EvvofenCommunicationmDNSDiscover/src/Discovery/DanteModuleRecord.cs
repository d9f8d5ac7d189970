using System;
using System.Collections.Generic;

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    /// <summary>
    /// IP of a responding module and the distinct names seen for it.
    /// </summary>
    public class DanteModuleRecord {
        
        public string IpAddress {  get; }
        public List<string> DeviceNames { get; }
        public DateTime LastResponse { get; internal set; }
        /// <summary>
        /// Created only inside this assembly.
        /// </summary>
        internal DanteModuleRecord(string ipAddress) {
            this.IpAddress = ipAddress;
            this.DeviceNames = new List<string>();
        }
    }
}
