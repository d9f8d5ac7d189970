/*
 * Describes one Dante transmit channel as an editable view model with change notification and
 * error reporting, tied to its owning device.
 */
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    /// <summary>
    /// Contract for one Dante transmit channel.
    /// </summary>
    public interface IDanteTransmitter : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<global::Evvofen.ObvoRa.Model.Devices.DanteTransmitter>, ICloneable<IDanteTransmitter>
    {
        IDanteTransmitterOwner Owner { get; }

        /// <summary>
        /// Number and Name have the same shape as on IDanteReceiver, so transmit and receive
        /// channels are described alike.
        /// </summary>
        int Number { get; set; }

        string Name { get; set; }
    }
}
