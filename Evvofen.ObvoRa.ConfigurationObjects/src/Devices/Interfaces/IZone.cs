/*
 * Declares the base zone view model. It has an ID, a zone number, a description with a numbered
 * display string and an enabled flag. Its owner is read-only and is set through SetOwner rather
 * than through a property setter.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.GUI.Interfaces;
using System.ComponentModel;
using System;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IZone : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.Zone>, ICloneable<IZone>
    {
        int ID { get; }
        bool IsEnabled { get; set; }
        int ZoneNumber { get; }
        string NumberedDisplayString { get; }
        string Description { get; set; }
        IZoneOwner Owner { get; }
        void SetOwner(IZoneOwner zoneOwner);
    }

}
