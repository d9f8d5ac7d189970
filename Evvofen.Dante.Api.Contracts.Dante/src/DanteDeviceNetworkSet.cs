/*
 * Status change carrying a device name and a list of network settings, tagged DeviceNetworkSet.
 * The list is stored as passed, including null. Unlike DanteDeviceFound, this type has no
 * parameterless constructor.
 */
using System.Collections.Generic;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteDeviceNetworkSet : DanteStatusChanged {
        public string DeviceName { get; set; }
        public List<DanteNetworkSettings> NetworkSettings { get; set; }
        
        public DanteDeviceNetworkSet(string deviceName, List<DanteNetworkSettings> networkSettings) : base(DanteStatusType.DeviceNetworkSet) {
            DeviceName = deviceName;
            NetworkSettings = networkSettings;
        }
    }
}
