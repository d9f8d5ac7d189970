/*
 * An IPv4 device that supplies a settable list of audio feeds. It exposes read-only flags for
 * input levels and phantom power, plus nullable settings marking it as a background-music source
 * and naming its first such input.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;

using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
	public interface IAudioSourceDevice : IDevice, IIPv4Device, IEvvofenViewModelBase, IModelParser<global::Evvofen.ObvoRa.Model.Devices.Device>
	{
		bool HasInputLevels { get; }
		IList<IAudioSource> AudioFeeds { get; set; }
		bool? IsBGMSource { get; set; }
		bool? HasPhantomPower { get; }
		int? FirstBGMInput { get; set; }
	}
}
