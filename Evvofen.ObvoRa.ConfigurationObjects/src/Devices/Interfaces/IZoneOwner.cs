/*
 * Declares a device that holds zones, with a text filter and NextZoneID for numbering new zones.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.GUI.Interfaces;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IZoneOwner : IDevice
    {
        IList<IZone> Zones { get; set; }
        string ZoneFilter { get; set; }
        int NextZoneID();
    }

}
