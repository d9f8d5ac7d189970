/*
 * An IPv4 device that owns zones and carries audio levels. It exposes whether it listens to
 * background music and an optional monitoring bundle number.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;

using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface IAudioZoneOwner : IZoneOwner , IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
	{
        bool ListensToBgm { get; }

        IEnumerable<ILevel> Levels { get; }

        IDictionary<string, ILevel> LevelsDictionary { get; set; }

        int? MonitorBundle { get; }
    }
}
