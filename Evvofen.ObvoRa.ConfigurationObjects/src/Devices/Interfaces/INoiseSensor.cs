/*
 * Declares a noise sensor group and its sensors as cloneable view models tied to model types. A
 * group holds its sensors and an optional owner, kept both as a nullable ID and as an IZoneOwner.
 * Each sensor links back to its group and holds its zone the same way.
 */
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface INoiseSensorGroup : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.NoiseSensorGroup>, ICloneable<INoiseSensorGroup>
    {
        int GroupNumber { get; }
        System.Collections.Generic.IList<INoiseSensor> NoiseSensors { get; set; }
        int? OwnerDeviceID { get; set; }
        IZoneOwner OwnerDevice { get; set; }
        IDevice ParentDevice { get; }
    }

    public interface INoiseSensor : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.NoiseSensor>, ICloneable<INoiseSensor>
    {
        INoiseSensorGroup ParentGroup { get; }
        string Description { get; set; }
        int ID { get; }
        int? SensorZoneID { get; set; }
        IZone SensorZone { get; set; }
    }
}
