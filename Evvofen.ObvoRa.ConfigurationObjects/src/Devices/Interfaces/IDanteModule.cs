/*
 * Describes one network audio sub-unit inside a device, with name, MAC address and IP address
 * strings and lists of transmitters and receivers. It is parsed from the model's SubUnit and can
 * be cloned or merged from another module.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IDanteModule : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<SubUnit>, ICloneable<IDanteModule>
    {
        IDanteModuleOwner Owner { get; }

        string Name { get; set; }

        string MacAddress { get; set; }

        string IpAddress { get; set; }

        IList<IDanteTransmitter> DanteTransmitters { get; set; }

        IList<IDanteReceiver> DanteReceivers { get; set; }
        /// <summary>
        /// The parameter is typed IDanteModule even though it is named sourceDevice.
        /// </summary>
        void MergeFrom(IDanteModule sourceDevice);
    }
}
