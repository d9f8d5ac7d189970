/*
 * An IPv4 device that holds a settable list of network audio modules, with read-only netmask and
 * gateway strings.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IDanteModuleOwner : IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
    {
        IList<IDanteModule> DanteModules { get; set; }

        string Netmask { get; }

        string Gateway { get; }
    }

}
