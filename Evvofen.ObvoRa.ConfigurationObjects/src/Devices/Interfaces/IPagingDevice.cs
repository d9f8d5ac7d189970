using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// A paging device with zone presets that actions select by ID. No device class of this model
    /// implements it.
    /// </summary>
    public interface IPagingDevice : IDevice
    {
        IEnumerable<IIdentifiable<int>> ZonePresets { get; }
    }
}
