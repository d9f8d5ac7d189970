using Evvofen.Atmosphere.Devices;
using ReactiveUI;
using System.Reactive.Threading.Tasks;

namespace Evvofen.Discover.ViewModels
{
    /// <summary>
    ///     Defines the <see cref="DeviceObjectViewModel{TDeviceObject}" />.
    /// </summary>
    public class DeviceObjectViewModel<TDeviceObject> : ReactiveObject where TDeviceObject : class
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DeviceObjectViewModel{TDeviceObject}" /> class.
        /// </summary>
        /// <param name="deviceObject">The deviceObject<see cref="TDeviceObject" />.</param>
        public DeviceObjectViewModel(TDeviceObject deviceObject)
        {
            // Stored once; the wrapped object cannot be replaced after construction.
            DeviceObject = deviceObject;
        }

        /// <summary>
        ///     Gets the DeviceObject.
        /// </summary>
        protected internal TDeviceObject DeviceObject { get; }

        /// <summary>
        /// Returns null when the wrapped object is not a T, so callers must check the result.
        /// </summary>
        public T CastDeviceObject<T>() where T : class, TDeviceObject
        {
            return DeviceObject as T;
        }
    }
}
