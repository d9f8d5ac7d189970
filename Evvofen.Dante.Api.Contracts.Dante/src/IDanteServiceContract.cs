/*
 * Asynchronous Dante service operations: listing devices, routing and ending routes from a
 * transmitter to receivers, reset, GPIO and network settings, version queries, ping, and permanent
 * multicast flows. RouteAsync and EndRouteAsync share one signature and both return RouteResults,
 * which holds a transmitter status and a list of receiver statuses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public interface IDanteServiceContract {
        Task<List<DanteDevice>> GetDevicesAsync();
        Task<RouteResults> RouteAsync(DanteTransmitter transmitter, IList<DanteReceiver> receivers);
        Task<RouteResults> EndRouteAsync(DanteTransmitter transmitter, IList<DanteReceiver> receivers);
        Task ResetAsync(string deviceName, bool factory);
        /// <summary>
        /// Takes the same unsigned mask and values pair that GpioValues holds.
        /// </summary>
        Task SetGpioAsync(string deviceName, uint mask, uint values);
        Task SetNetworkAsync(string deviceName, List<DanteNetworkSettings> networkSettings);
        Task<string> GetVersionAsync();
        Task<string> GetApiVersionAsync();
        Task<bool> PingAsync(string name);
        Task<TransmitterFlowResult> EstablishPermanentFlowAsync(PermanentMulticastTransmitterFlow flow);
        Task<bool> ClearPermanentFlowsAsync();
    }
}
