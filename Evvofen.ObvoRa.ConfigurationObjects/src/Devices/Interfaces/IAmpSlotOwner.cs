/*
 * A zone-owning IPv4 device that holds a settable list of amplifier slots. It also has a nullable
 * flag for whether a backup amplifier is installed.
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
	public interface IAmpSlotOwner : IZoneOwner, IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
	{
        IList<IAmpSlot> AmpSlots { get; set; }
        bool? BackupAmpInstalled { get; set; }
    }
}
