/*
 * Declares a type that lists devices read-only and tracks which device is currently selected.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IDeviceOwner
    {
        IEnumerable<IDevice> DeviceList { get; }
        IDevice CurrentlySelectedDevice { get; set; }
    }
}
