/*
 * An IPv4 device holding transmitters, with a NextTransmitterID method that returns an int.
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
    public interface ICobranetTransmitterOwner : IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
    {
        int NextTransmitterID();

        IList<ICobranetTransmitter> Transmitters { get; set; }

        /// <summary>
        /// A read-only second list whose element type matches the settable Transmitters list.
        /// </summary>
        IList<ICobranetTransmitter> RawTransmitters { get; }
    }
}
