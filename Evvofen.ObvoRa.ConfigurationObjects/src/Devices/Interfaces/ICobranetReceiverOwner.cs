/*
 * An IPv4 device holding a settable list of receivers. It has a NextReceiverID method whose int
 * result has the same type as a receiver's ID.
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
    public interface ICobranetReceiverOwner : IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
    {
        int NextReceiverID();

        IList<ICobranetReceiver> Receivers { get; set; }
    }
}
