/*
 * Combines the service operations with IDisposable and four events. Their args types match the
 * four methods of IDanteServiceCallbackContract one to one.
 */
using System;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public interface IDanteClient : IDanteServiceContract, IDisposable{
        // Events
        event EventHandler<DanteErroredEventArgs> Errored;
        event EventHandler<DanteDeviceErroredEventArgs> DeviceErrored;
        event EventHandler<DanteStatusChangedEventArgs> StatusChanged;
        event EventHandler<DanteRouteStatusChangedEventArgs> RouteStatusChanged;
    }
}
