/*
 * Synchronous callbacks whose parameters match the constructors of DanteErroredEventArgs,
 * DanteDeviceErroredEventArgs, DanteStatusChangedEventArgs and DanteRouteStatusChangedEventArgs.
 * This lets each call be turned directly into the matching IDanteClient event.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public interface IDanteServiceCallbackContract {
        void Errored(DanteDeviceErrorCode errorCode, string errorMessage, object state);
        void DeviceErrored(DanteDeviceErrorCode errorCode, string errorMessage, string deviceName, object state);
        void StatusChange(DanteStatusChanged statusChangedData, object state);
        void RouteStatusChange(DanteRouteStatusChanged routeStatusChangedData, object state);
    }
}
