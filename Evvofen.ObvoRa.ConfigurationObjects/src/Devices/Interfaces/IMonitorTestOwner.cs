/*
 * An IPv4 device that owns zones and holds a settable monitor test, plus a nullable configuration
 * value for external points.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IMonitorTestOwner : IZoneOwner, IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
    {
        IMonitorTest MonTest { get; set; }

        ExternalPointsConfiguration? ExternalPointsConfiguration { get; }
    }
}
