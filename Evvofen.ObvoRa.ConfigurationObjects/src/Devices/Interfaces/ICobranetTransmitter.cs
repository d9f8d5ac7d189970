/*
 * Describes one transmitter entry as an editable, validated, cloneable view model parsed from the
 * model's Transmitter. Its ID, bundle number, transmitter type and channel count can be set.
 * IsActive is derived from the type and has no setter.
 */
using System;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface ICobranetTransmitter : IModelParser<Transmitter>, ICloneable<ICobranetTransmitter>, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo
    {
        ICobranetTransmitterOwner Owner { get; }

        int ID { get; set; }
        
        int Bundle { get; set; }

        CobranetTransmitterTypes Type { get; set; }

        /// <summary>
        /// True unless the transmitter's type is Unused, None or Disabled.
        /// </summary>
        bool IsActive { get; }

        int NumberOfChannels { get; set; }
    }
}
