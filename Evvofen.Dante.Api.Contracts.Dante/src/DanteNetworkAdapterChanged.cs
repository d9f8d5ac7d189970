/*
 * Status change tagged NetworkAdapterChanged, carrying an adapter name rather than a device name.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteNetworkAdapterChanged : DanteStatusChanged {
        public string NetworkAdapterName { get; set; }
        
        public DanteNetworkAdapterChanged(string networkAdapterName) : base(DanteStatusType.NetworkAdapterChanged) {
            NetworkAdapterName = networkAdapterName;
        }
    }
}
