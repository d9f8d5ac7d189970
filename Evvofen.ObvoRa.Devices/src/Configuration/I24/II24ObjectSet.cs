/*
 * Contracts for a set of I24Object instances keyed by integer handle, which also exposes a
 * DeviceManager. Initialize fills the set from an II24Destination.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
    using System.Collections.Generic;

    public interface II24ObjectSet
    {
        I24Object this[int objHandle] { get; }
        Dictionary<int, I24Object> Objects { get; }
        DeviceManager DeviceManager { get; }
        void Initialize(II24Destination device);
    }

    public interface II24ObjectSet<out TDeviceManagerObject> : II24ObjectSet
        where TDeviceManagerObject : DeviceManager, new()
    {
        /// <summary>
        /// Declared with new, so this hides the base property. A caller holding only the
        /// non-generic interface gets the base DeviceManager type.
        /// </summary>
        new TDeviceManagerObject DeviceManager { get; }
    }
}
