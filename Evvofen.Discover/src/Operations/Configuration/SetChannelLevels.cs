/*
 * Builds one popup with level, mute and disable controls for every channel of the selected
 * devices. For each device, network input channels come first, then audio output channels. Any
 * output channel that itself has outputs adds its grouped channels right after it. Each VMFactory
 * overload wraps a channel's getter and setter in property view models bound to the owning device,
 * then appends one row to the shared list. The operation is enabled only when all selected devices
 * share one concrete type and at least one is an audio output device.
 */
using DynamicData;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Discover.Operations.Configuration {
	public class SetChannelLevels : PopupDiscoverOperation<SetChannelLevelsPopup> {
		public SetChannelLevels(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices
			, PopupFactory) {
		}

		public override string ButtonCaption {
			get => "Adjust Levels";
		}

		public override string Hint {
			get => "Adjust level and mute properties for selected zone(s)";
		}

		private static IList<SetChannelLevelsPopup> PopupFactory(IEnumerable<DeviceViewModel> devices) {
			List<SetChannelLevelViewModel> channelVms = [];
			// Materializes the sequence once so the loop, the count and the caption join all read
			// the same devices.
			DeviceViewModel[] deviceArray = (devices as DeviceViewModel[] ?? devices.ToArray());
			foreach(DeviceViewModel device in deviceArray) {
				if(device.RealDevice is IInputDevice<INetworkInputChannel> inputDevice) {
					foreach(INetworkInputChannel channel in inputDevice.Inputs) {
						VMFactory(channelVms, device, channel);
					}
				}

				// A device that is only an input device stops here, since its input rows were
				// already added.
				if(device.RealDevice is not IHasAudioOutputs<IAudioOutputChannel> audioDevice) continue;
				foreach(IAudioOutputChannel channel in audioDevice.Channels) {
					VMFactory(channelVms, device, channel);
					// Grouped channels are expanded one level deep only; channels nested inside
					// them get no rows of their own.
					if(channel is not IHasAudioOutputs<IAudioOutputChannel> groupChannel) continue;
					foreach(IAudioOutputChannel groupedOutputChannel in groupChannel.Channels) {
						VMFactory(channelVms, device, groupedOutputChannel);
					}
				}
			}

			// With one device X the caption is "Audio levels for X"; with devices X and Y it is
			// "Audio Levels for X,Y channels", using each view model's ToString.
			SetChannelLevelsViewModel vm = new(channelVms) {
				CommandText = (deviceArray.Count() == 1)
					? $"Audio levels for {deviceArray.First()}"
					: $"Audio Levels for {string.Join(",", deviceArray.Select(d => d.ToString()))} channels"
			};
			IList<SetChannelLevelsPopup> ret = [new() {ViewModel = vm}];
			return ret;
		}

		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) {
			List<IDevice> devices = operableDevices.Select(d => d.RealDevice).ToList();
			// A null device counts as its own type, so a null mixed with real devices also fails
			// this check.
			if(devices.Select(o => o?.GetType()).Distinct().Count() > 1) return false;
			List<IOutputDevice<IAudioOutputChannel>> outputDevices =
				devices.OfType<IOutputDevice<IAudioOutputChannel>>().ToList();
			return outputDevices.Count > 0;
		}

		internal static void VMFactory(List<SetChannelLevelViewModel> channelVms,
			DeviceViewModel device,
			IAudioOutputChannel channel) {
			DevicePropertyViewModel<double> level = new(
				"Level",
				device,
				() => channel.GetChannelLevelAsync(),
				null,
				d => channel.SetChannelLevelAsync(d));
			// Mute and Disable stay null for channels lacking those capabilities, so the row
			// receives null for the missing control.
			DevicePropertyViewModel<bool>? mute = null;
			if(channel is IMutable mutableChannel) {
				mute = new DevicePropertyViewModel<bool>(
					"Mute",
					device,
					() => mutableChannel.GetMuteStateAsync(),
					null,
					d => mutableChannel.SetMuteStateAsync(d));
			}

			DevicePropertyViewModel<bool>? disable = null;
			if(channel is IDisableable disableableChannel) {
				disable = new DevicePropertyViewModel<bool>(
					"Disable",
					device,
					() => disableableChannel.GetIsDisabledAsync(),
					null,
					d => disableableChannel.SetIsDisabledAsync(d));
			}

			channelVms.Add(new SetChannelLevelViewModel(device, level, mute, disable, channel.ToString()));
		}

		internal static void VMFactory(List<SetChannelLevelViewModel> channelVms,
			DeviceViewModel device,
			INetworkInputChannel channel) {
			// Same shape as the output overload, but it reads and writes the network input level
			// instead of the channel level.
			DevicePropertyViewModel<double> level = new(
				"Level",
				device,
				() => channel.GetNetworkInputLevelAsync(),
				null,
				d => channel.SetNetworkInputLevelAsync(d)
			);
			DevicePropertyViewModel<bool>? mute = null;
			if(channel is IMutable mutableChannel) {
				mute = new DevicePropertyViewModel<bool>(
					"Mute",
					device,
					() => mutableChannel.GetMuteStateAsync(),
					null,
					d => mutableChannel.SetMuteStateAsync(d));
			}

			DevicePropertyViewModel<bool>? disable = null;
			if(channel is IDisableable disableableChannel) {
				disable = new DevicePropertyViewModel<bool>(
					"Disable",
					device,
					() => disableableChannel.GetIsDisabledAsync(),
					null,
					d => disableableChannel.SetIsDisabledAsync(d)
				);
			}

			channelVms.Add(new SetChannelLevelViewModel(device, level, mute, disable, channel.ToString()));
		}
	}
}
