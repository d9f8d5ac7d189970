/*
 * Describes one receiver entry as an editable, validated, cloneable view model parsed from the
 * model's Receiver. Its ID, bundle number, receiver type and channel count can all be set.
 */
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
    public interface ICobranetReceiver : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, ICloneable<ICobranetReceiver>, IModelParser<Receiver>
    {
        ICobranetReceiverOwner Owner { get; }

        int ID { get; set; }
        
        int Bundle { get; set; }

        CobranetReceiverTypes Type { get; set; }

        int NumberOfChannels { get; set; }
    }
}
