/*
 * Asynchronous callbacks for device errors, GPIO changes, and devices found or removed. Each takes
 * the plain data form of the event.
 */
using System.Threading.Tasks;

namespace Evvofen.Dante.Api.Contracts.Dante {
    public interface IDanteCallbackContract {
        Task DeviceErroredAsync(DanteDeviceErrored error);
        Task GpioChangedAsync(DanteDeviceGpioChanged gpio);
        Task DeviceFoundAsync(DanteDeviceFound found);
        Task DeviceRemovedAsync(DanteDeviceRemoved removed);
    }
}
