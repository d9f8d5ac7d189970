/*
 * Assigns and tracks a device's per-channel microphone numbers and its IP node ID. GetMicNumber
 * uses the device type, the BGM-source flag and a 1-based channel index to decide whether a
 * channel carries a mic number. On first read it draws one from the parent system's real or
 * virtual sequence and caches it in micNumbers. SetMicNumber overrides a channel, clears the same
 * number from the device's other channels and notifies dependants. Node IDs work the same lazy
 * way: child devices take an ID from their owner's NextNodeID, which counts up from the owner's
 * NodeIDOffset. Because getters allocate, the order of reads decides which numbers channels
 * receive.
 */
using System;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device : EvvofenViewModelBase,
		IMonitorTestOwner,
		IZoneOwner,
		IDevice,
		IIPv4Device,

		IAudioZoneOwner,
		IAmpSlotOwner,
		ICobranetTransmitterOwner,
		IVisScreenOwner,
	    IDanteModuleOwner,
		ICobranetReceiverOwner,
		ISipExtensionOwner,

		IActionOwner,
		ILogicInputOwner,
		IAudioSourceDevice,

        ILevelOwner
    {
        /// <summary>
        /// Returns the number for a 1-based channel, or null when that channel carries none for
        /// this device type. Numbers are allocated on first read and cached in micNumbers, so later
        /// reads return the same value until SetMicNumber changes it.
        /// </summary>
        public int? GetMicNumber(int index)
        {
            // A BGM digital mic station still numbers channel 1. This check must come before the
            // type switch, whose BGM rule would otherwise return null for channel 1 whenever
            // NumChannels is at least 1.
            if (index == 1 && (Type == DeviceTypes.DigitalMicrophoneStation && IsBGMSource == true)) // Special case for the Digital Mic Station and the music source
            {
                if (!micNumbers[0].HasValue)
                {
                    micNumbers[0] = ParentSystem.NextMicNumber();
                }
                return micNumbers[0];
            }
            switch (Type)
            {
                case DeviceTypes.DigitalMicrophoneStation:
                    if (index < 1 || index > 4)
                        return null;
                    // On a BGM station the first NumChannels channels carry music and get no
                    // number. With NumChannels 2, index 2 returns null and index 3 gets a number;
                    // a null NumChannels counts as 0.
                    if (IsBGMSource == true && index <= (NumChannels ?? 0))
                        return null;
                    // The assignment inside ?? stores the new number, so each channel draws from
                    // the sequence once.
                    return micNumbers[index-1] ?? (micNumbers[index-1] = ParentSystem.NextMicNumber());
                case DeviceTypes.RfZoneRouter:
                case DeviceTypes.KWireZoneRouterOutput:
                    // A router channel above 1 whose feed has the MicrophoneZone flag gets no
                    // number. Every other router case breaks out to the per-index switch below.
                    if (AudioFeeds?.ToList().FirstOrDefault(a => a.DeviceIndex == index)?.FeedType.HasFlag(AudioFeedType.MicrophoneZone) == true
                        && index > 1)
                        return null;
                    break;
                case DeviceTypes.DanteOutput:
                    if (IsBGMSource == true)
                        return null;
                    // The upper bound is the transmitter count summed over all Dante modules:
                    // modules with 3 and 2 transmitters allow indices 1 to 5.
                    if (index > DanteModules.SelectMany(a => a.DanteTransmitters).Count())
                        return null;
                    if (index <= 0)
                        return null;
                    // Dante outputs draw virtual numbers and return here, so they never reach the
                    // per-index switch.
                    return micNumbers[index-1] ?? (micNumbers[index-1] = ParentSystem.NextVirtualMicNumber());
			}
            switch (index)
            {
                case 1:
                    // With BGM set, channel 1 keeps a number only for the listed source types or a
                    // logic device.
                    if (IsBGMSource == true && Type != DeviceTypes.DigitalMeteringZoneSource && Type != DeviceTypes.AnalogueMeteringZoneSource && Type != DeviceTypes.LocalAnalogueAudioInput && Type != DeviceTypes.DigitalMicrophoneStation && Type != DeviceTypes.RfZoneRouter && !IsLogicDevice)
                        return null;
                    if (IsDigitalMicStation || IsLogicDevice || Type == DeviceTypes.RfMicrophoneReceiver || Type == DeviceTypes.DanteModule || Type == DeviceTypes.RfMicrophoneTransmitter || Type == DeviceTypes.WallControlPanel || Type == DeviceTypes.DanteOutput || Type == DeviceTypes.AES67Output || Type == DeviceTypes.SipLine || Type == DeviceTypes.SipLineGroup || Type == DeviceTypes.UniversalDevice || Type == DeviceTypes.RfZoneRouter || Type == DeviceTypes.KWireZoneRouterOutput)
                    {
                        if (!micNumbers[0].HasValue)
                        {
                            // 0 is stored as a placeholder first. Without a ParentSystem it stays,
                            // and since it then HasValue, later reads return 0 rather than
                            // allocating.
                            micNumbers[0] = 0;
                            if (ParentSystem != null)
                            {
                                switch (Type)
                                {
                                    case DeviceTypes.WallControlPanel:
                                        // A wall panel with a Start value stores null, which is
                                        // not cached, so every read checks Start again.
                                        micNumbers[0] = Start.HasValue ? (int?)null : ParentSystem.NextVirtualMicNumber();
                                        break;
                                    case DeviceTypes.RfMicrophoneReceiver:
                                        // A receiver flagged as BGM keeps the placeholder 0; a
                                        // null flag counts as not BGM.
                                        if (!IsBGMSource ?? true)
                                            micNumbers[0] = ParentSystem.NextMicNumber();
                                        break;
                                    case DeviceTypes.UniversalDevice:
                                        micNumbers[0] = ParentSystem.NextVirtualMicNumber();
                                        break;
                                    case DeviceTypes.LocalAnalogueAudioInput:
                                    case DeviceTypes.DigitalMicrophoneStation:
                                        micNumbers[0] = ParentSystem.NextMicNumber();
                                        break;
                                    case DeviceTypes.UnconfiguredDevice:
                                    case DeviceTypes.AESInput:
                                    case DeviceTypes.AES67Output:
                                    case DeviceTypes.AESOutput:
                                    case DeviceTypes.AES67Input:
                                    case DeviceTypes.DanteOutput:
                                    case DeviceTypes.RfZoneRouter:
                                    case DeviceTypes.KWireZoneRouterOutput:
                                    case DeviceTypes.KWireZoneRouterInput:
                                        micNumbers[0] = ParentSystem.NextVirtualMicNumber();
                                        break;
                                    default:
                                        // All three branches draw a real mic number.
                                        if (IsDigitalMicStation)
                                            micNumbers[0] = ParentSystem.NextMicNumber();
                                        else if (Type == DeviceTypes.RfMicrophoneTransmitter)
                                            micNumbers[0] = ParentSystem.NextMicNumber();
                                        else
                                            micNumbers[0] = ParentSystem.NextMicNumber();
                                        break;
                                }
                            }
                        }
                        return micNumbers[0];
                    }
                    return null;
                case 2:
                    // From channel 2 on, only digital mic stations and RF zone routers keep
                    // numbers while flagged as BGM.
                    if (IsBGMSource == true && !(Type == DeviceTypes.DigitalMicrophoneStation || Type == DeviceTypes.RfZoneRouter))
                        return null;
                    if (Type == DeviceTypes.RfMicrophoneReceiver || Type == DeviceTypes.DigitalMeteringZoneSource || Type == DeviceTypes.AnalogueMeteringZoneSource || Type == DeviceTypes.DanteOutput || Type == DeviceTypes.SipLine || Type == DeviceTypes.SipLineGroup
                        || Type == DeviceTypes.LocalAnalogueAudioInput || Type == DeviceTypes.DigitalMicrophoneStation || Type == DeviceTypes.RfZoneRouter)
                    {
                        if (!micNumbers[1].HasValue)
                        {
                            micNumbers[1] = 0;
                            if (ParentSystem != null)
                                micNumbers[1] = (Type != DeviceTypes.Ip6501StreamingAudioEndpoint && Type != DeviceTypes.DanteOutput && Type != DeviceTypes.RfZoneRouter) ? ParentSystem.NextMicNumber() : ParentSystem.NextVirtualMicNumber();
                        }
                        return micNumbers[1];
                    }
                    return null;
                case 3:
                    if (IsBGMSource == true && !(Type == DeviceTypes.DigitalMicrophoneStation || Type == DeviceTypes.RfZoneRouter))
                        return null;
                    switch (Type)
                    {
                        case DeviceTypes.LocalAnalogueAudioInput:
                        case DeviceTypes.SipLineGroup:
                        case DeviceTypes.DigitalMicrophoneStation:
                            if (!micNumbers[2].HasValue)
                            {
                                micNumbers[2] = 0;
                                if (ParentSystem != null)
                                    micNumbers[2] = ParentSystem.NextMicNumber();
                            }
                            return micNumbers[2];
                        case DeviceTypes.RfZoneRouter:
                            if (!micNumbers[2].HasValue)
                            {
                                micNumbers[2] = 0;
                                // With no ParentSystem this overwrites the placeholder with null,
                                // so the next read tries again. Channel 4 instead keeps 0 through
                                // ?? 0.
                                micNumbers[2] = ParentSystem?.NextVirtualMicNumber();
                            }
                            return micNumbers[2];
                    }
                    return null;
                case 4:
                    if (IsBGMSource == true && !(Type == DeviceTypes.DigitalMicrophoneStation || Type == DeviceTypes.RfZoneRouter))
                        return null;
                    switch (Type)
                    {
                        case DeviceTypes.LocalAnalogueAudioInput:
                        case DeviceTypes.DigitalMicrophoneStation:
                            if (!micNumbers[index-1].HasValue)
                            {
                                micNumbers[index-1] = 0;
                                if (ParentSystem != null)
                                    micNumbers[3] = ParentSystem.NextMicNumber();
                            }
                            return micNumbers[3];
                        case DeviceTypes.RfZoneRouter:
                            if (!micNumbers[3].HasValue)
                            {
                                micNumbers[3] = 0;
                                micNumbers[3] = ParentSystem?.NextVirtualMicNumber() ?? 0;
                            }
                            return micNumbers[3];
                    }
                    return null;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    // Channels 5 to 12 exist only for zone routers, which keep them even when
                    // flagged as BGM.
                    if (IsBGMSource == true && Type != DeviceTypes.RfZoneRouter)
                        return null;
                    if (Type == DeviceTypes.RfZoneRouter)
                    {
                        if (!micNumbers[index-1].HasValue)
                        {
                            micNumbers[index - 1] = 0;
                            micNumbers[index-1] = ParentSystem?.NextVirtualMicNumber() ?? 0;
                        }
                        return micNumbers[index-1];
                    }
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sets channel 1 to 16 and keeps each non-null number unique within this device. An equal
        /// value does nothing, which also skips all notifications. An out-of-range index throws.
        /// </summary>
        public void SetMicNumber(int index, int? value)
        {
            if (index < 1 || index > 16)
                throw new ArgumentOutOfRangeException("index");

            if (micNumbers[index-1] != value)
            {
                micNumbers[index-1] = value;
                if (value != null)
                {
                    // Example: with micNumbers starting 5, 7, calling SetMicNumber(2, 5) leaves
                    // null, 5, because channel 1 loses the reused number.
                    for (int i = 0; i < micNumbers.Length; i++)
                    {
                        if (index == i+1) continue;
                        if (micNumbers[i] == value)
                        {
                            micNumbers[i] = null;
                        }
                    }
                    // Only the feed bound to this channel index is told that its number changed.
                    AudioFeeds?.ToList().FirstOrDefault(a => a.DeviceIndex == index)?.RaisePropertyChanged("MicNumber");
                }
                RaisePropertyChanged(() => DisplayString);
                RaisePropertyChanged(() => MicNumber);
                RaisePropertyChanged(() => MicDescription);
                RaisePropertyChanged(() => ExtraInfo);
                txFilledOut = false;
                RaisePropertyChanged(() => Transmitters);
                // Without a ParentSystem there are no inputs to invalidate.
                ParentSystem?.InvalidateInputs();
            }
        }

        /// <summary>
        /// Reading this may allocate channel 1's number as a side effect.
        /// </summary>
        public int? MicNumber { get { return GetMicNumber(1); } set { SetMicNumber(1, value); } }

	    public bool? IsOutputDevice
        {
            get
            {
                // Only metering zone sources and the analogue zone source use this flag. For them
                // the first read fixes it at false; every other type reads null.
                if (Type == DeviceTypes.DigitalMeteringZoneSource || Type == DeviceTypes.AnalogueMeteringZoneSource || Type == DeviceTypes.AnalogueZoneSource)
                    return this.isOutputDevice ?? (this.isOutputDevice = false);
	            return null;
            }
            set
            {
                if (this.isOutputDevice != value)
                {
                    this.isOutputDevice = value;
                    // total mirrors the flag, 1 when set to true and 0 otherwise, and Start and
                    // Total are announced with it. The setter does not check the device type.
                    total = value == true ? 1 : 0;
                    RaisePropertyChanged(() => Start);
                    RaisePropertyChanged(() => Total);
                    RaisePropertyChanged(() => IsOutputDevice);
                    InvalidateZones();
                }
            }
        }

	    public int? NodeID
	    {
		    get
			{
				// A Dante module returns its stored ID unchanged, with no allocation.
				if (Type == DeviceTypes.DanteModule)
					return this.nodeID;
				if ((Type == DeviceTypes.Ip6501 || Type == DeviceTypes.Ip6501Receiver || IsIpSpeaker) && this.OwnerDevice != null)
				{
					// A missing ID, or one below the owner's NodeIDOffset, is replaced with the
					// owner's next free ID. Because this goes through the setter, a read can also
					// invalidate the owner's zones and raise NodeID.
					if (this.nodeID == null || this.nodeID < this.OwnerDevice.NodeIDOffset)
						this.NodeID = this.OwnerDevice == null ? (int?)null : this.OwnerDevice.NextNodeID();
					return this.nodeID;
				}
				return null;
			}
			set
			{
				if (this.nodeID != value)
				{
					this.nodeID = value;
					(this.OwnerDevice as Device)?.InvalidateZones();
					RaisePropertyChanged(() => NodeID);
				}
			}
	    }

        /// <summary>
        /// Fixed lazily for Dante module owners and Vis200N devices only. The setter raises the
        /// change even when the value is unchanged.
        /// </summary>
        public int? NodeIDOffset
        {
            get
            {
                if (Type == DeviceTypes.DanteModuleOwner || Type == DeviceTypes.Vis200N)
                    return this.nodeIDOffset ?? (this.nodeIDOffset = NextNodeIDOffset());
                return null;
            }
            set
            {
                nodeIDOffset = value;
                RaisePropertyChanged(() => NodeIDOffset);
            }
        }

        public int? NextNodeID()
        {
            if (Type == DeviceTypes.Vis200N || Type == DeviceTypes.DanteModuleOwner)
            {
                // Reading NodeIDOffset can itself allocate an offset. The scan compares the raw
                // nodeID field, not the property, so it triggers no allocation on other devices.
                // Example: offset 100 with IDs 101 and 102 taken gives 103.
                int val = (NodeIDOffset ?? 0) + 1;
                var devices = DeviceList.OfType<Device>().ToList();
                while (devices.Any(a => a.nodeID == val)) val++;
                return val;
            }
            return null;
        }
	}
}
