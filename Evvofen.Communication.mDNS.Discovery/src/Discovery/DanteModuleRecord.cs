using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// Evvofen.En54.Communication.Dante.Discovery's older DanteDiscoveryServer creates and stamps these records too.
[assembly: InternalsVisibleTo("Evvofen.En54.Communication.Dante.Discovery")]

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    /// <summary>
    /// IP of a responding module and the distinct names seen for it.
    /// </summary>
    public class DanteModuleRecord {
        
        public string IpAddress {  get; }
        public List<string> DeviceNames { get; }
        public DateTime LastResponse { get; internal set; }
        /// <summary>
        /// Created only inside this assembly and Evvofen.En54.Communication.Dante.Discovery's DanteDiscoveryServer.
        /// </summary>
        internal DanteModuleRecord(string ipAddress) {
            this.IpAddress = ipAddress;
            this.DeviceNames = new List<string>();
        }
    }
}
