/*
 * Declares a monitor point view model tied to the ExternalMonitorPoint model and owned by an
 * IMonitorTest. Its test zone is held as both a nullable ID and an IAudioZone, with a read-only
 * list of available zones.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface ITitanMonitorPoint : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.Devices.ExternalMonitorPoint>
    {
        IList<IZone> AvailableZones { get; }
        string Description { set; get; }
        int Id { set; get; }
        IMonitorTest Owner { get; }
        string PointType { set; get; } 
        IAudioZone TestZone { get; set; }
        int? TestZoneId { set; get; }
    }
}
