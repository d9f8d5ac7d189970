/*
 * Describes one receiver entry with a settable number and name, parsed from the model's
 * DanteReceiver. Its owner is itself a module, because IDanteReceiverOwner extends IDanteModule.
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
    public interface IDanteReceiver : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, ICloneable<IDanteReceiver>, IModelParser<global::Evvofen.ObvoRa.Model.Devices.DanteReceiver>
    {
        IDanteReceiverOwner Owner { get; }

        int Number { get; set; }

        string Name { get; set; }
    }
}
