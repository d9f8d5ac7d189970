/*
 * Describes an audio zone on an owning device, extending the general zone. It adds
 * background-music source, device and enable settings, night-time and emergency offsets, and a
 * delay in milliseconds. It also carries levels, monitoring and background-music bundles, and its
 * own equalizer and sound-masking equalizer.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface IAudioZone : IZone, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Zone>, ICloneable<IZone>
	{
        IAudioZoneOwner Owner { get; }

        int? BGMChannelIndex { get; set; }

        IAudioSource BGMChannel { get; set; }

        bool? BGMEnable { get; set; }

        int? NightTimeOffset { get; set; }

        int? EmergencyOffset { get; set; }

        int? DelayMS { get; set; }

        /// <summary>
        /// Levels are held both as a string-keyed dictionary and as a read-only sequence;
        /// IAudioZoneOwner exposes the same pair.
        /// </summary>
        IDictionary<string, ILevel> LevelsDictionary { get; set; }

        IEnumerable<ILevel> Levels { get; }

        IEnumerable<string> MonitorPointTypes { get; }

        int? MonitorBundle { get; }

        IEQObject EQ { get; }

        ISoundMaskEQObject SoundMaskingEQ { get; }

        int? BGMBundle { get; }

        int? BGMDeviceID { get; set; }

        IDevice BGMDevice { get; set; }
    }
}
