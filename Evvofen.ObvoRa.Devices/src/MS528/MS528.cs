#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Microsoft.VisualStudio.Threading;

#endregion

namespace Evvofen.ObvoRa.Devices.MS528
{
    /// <summary>
    /// Object set for the mic station. Each field is keyed by its fixed object handle, so two
    /// objects must never share a handle, or the registry Add would throw.
    /// </summary>
    public sealed class MS528Objects : Configuration.I24.I24ObjectSet<Digital528MicStationManager>
    {
        public MS518DAChannel DAChannel1 = new MS518DAChannel(0x0000EA63);
        public Receiver Receiver1 = new Receiver(0x0000EA93);
        public Receiver Receiver2 = new Receiver(0x0000EA94);
        public Transmitter Transmitter1 = new Transmitter(0x0000EA95);
        public Transmitter Transmitter2 = new Transmitter(0x0000EA96);
        public QueryCodeTable DefaultQueryCodeTable = new QueryCodeTable(0x0000EAC6);
        public QueryRangeTable DefaultQueryRangeTable = new QueryRangeTable(0x0000EAC7);

        public MS528Objects()
        {
            //add all objects to the object registry
            Objects.Add(DAChannel1.Handle, DAChannel1);
            Objects.Add(Receiver1.Handle, Receiver1);
            Objects.Add(Receiver2.Handle, Receiver2);
            Objects.Add(Transmitter1.Handle, Transmitter1);
            Objects.Add(Transmitter2.Handle, Transmitter2);
            // DefaultQueryRangeTable is registered here too, so it can be found by handle in
            // Objects.
            Objects.Add(DefaultQueryCodeTable.Handle, DefaultQueryCodeTable);
            Objects.Add(DefaultQueryRangeTable.Handle, DefaultQueryRangeTable);
        }
    }

    /// <summary>
    /// Represents a J528 mic station (Titan or MIC Station) that has a compatible programming interface
    /// </summary>
    public class MS528 : MicStation<MS528Objects>, IMonitorListenerChannel<CobranetAudioSource>, IEmergencyMicStation
    {
        /// <summary>
        /// A constant value that represents the Module ID of the manufacturer's audio devices
        /// </summary>
        public new const int EvvofenManufacturerID = 22;

        /// <summary>
        /// Represents the model of the mic station. There are 3 models
        /// </summary>
        public enum MicModels
        {
            HFM,
            VFM,
            HDTG
        }

        /// <summary>
        /// A constant value that represents the Module ID of the manufacturer's audio devices
        /// </summary>
        public new const int ManufacturerID = 3;

        /// <summary>
        /// A constant value that represents the module ID of the legacy "J" switch CobranetModule 1 (CM1) device
        /// </summary>
        public const int CM1ManufacturerID = 1;

        /// <summary>
        /// A constant value that represents the Product ID of the J.528 switch device
        /// </summary>
        public new const int ProductID = 5;

        /// <summary>
        /// A constant value that represents the Product ID of the J.528 switch device with a new front panel
        /// </summary>
        public const int NewScreenProductID = 6;

        /// <summary>
        /// A constant value that represents the Product ID of the CobranetModule 1 (CM1) device
        /// </summary>
        public const int CM1ProductID = 4;

        /// <summary>
        /// A constant value that represents the Product ID of the CobranetModule 1 (CM1) device
        /// </summary>
        public const int CM1518ProductID = 2;

        /// <summary>
        /// Constructs a new instance of the MS528 class and initializes all internal comm objects.
        /// </summary>
        public MS528()
        {
            // The object set must exist and be initialized before the receivers and transmitters
            // below wrap its objects.
            ObjectSet = new MS528Objects();
            ObjectSet.Initialize(this);
            // Receiver1 is listed first and is also the receiver the monitor source reads and
            // writes.
            receivers = new List<I24CobranetReceiver>(new[] { new I24CobranetReceiver(ObjectSet.Receiver1), new I24CobranetReceiver(ObjectSet.Receiver2) });
            transmitters = new List<I24CobranetTransmitter>(new[] { new I24CobranetTransmitter(ObjectSet.Transmitter1), new I24CobranetTransmitter(ObjectSet.Transmitter2) });
        }

        /// <summary>
        /// Returns the type of mic station based on the device type.
        /// </summary>
        public MicModels MicModel { get; set; }

        /// <summary>
        /// Constructs a new instance of the MS528 class using the specified IP address
        /// </summary>
        /// <param name="ip">IP address of the target device</param>
        /// <param name="autoDetectModel">If true, automatically detects the model of mic station and sets the value of the MicModel property</param>
        public MS528(IPAddress ip, bool autoDetectModel) : this()
        {
            IP = ip;
            // Detection runs in the background and is not awaited, so MicModel keeps its default
            // value (HFM) until the device type reply arrives. A failure in that background task
            // is not reported to the caller.
            if (autoDetectModel)
                Task.Run(async () =>
                {
                    switch ((await ObjectSet.DeviceManager.DeviceType.GetAsync().ConfigureAwait(false)).Value)
                    {
                        // The 0x21xx device types map to VFM and the 0xA1xx types map to HFM. Any
                        // other value, including an unknown one, falls through to HDTG.
                        case 0x2111:
                        case 0x2112:
                        case 0x2113:
                        case 0x2118:
                        case 0x2119:
                        case 0x2190:
                            this.MicModel = MicModels.VFM;
                            break;
                        case 0xA111:
                        case 0xA112:
                        case 0xA113:
                        case 0xA118:
                        case 0xA119:
                        case 0xA190:
                            this.MicModel = MicModels.HFM;
                            break;
                        default:
                            this.MicModel = MicModels.HDTG;
                            break;
                    }
                }).Forget();
        }

        public override SystemTypes SystemTypeID => SystemTypes.Mic528CM1;

        public override CobranetModule CobranetModule => CobranetModule.CM2;

        public bool EmergencyPageEnabled { get; set; }

        public async Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled)
        {
            // The device is written first, so the cached flag changes only if the write does not
            // throw.
            await ObjectSet.DeviceManager.BackupAnnounceEnable.SetAsync(emergencyPageEnabled);
            EmergencyPageEnabled = emergencyPageEnabled;
        }

        public async Task<bool> GetEmergencyPageEnabledAsync()
        {
            var value = await ObjectSet.DeviceManager.BackupAnnounceEnable.GetAsync();
            // The value read from the device also refreshes the cached EmergencyPageEnabled.
            return EmergencyPageEnabled = value;
        }

        public CobranetAudioSource MonitorSource
        {
            get
            {
                // The monitor channel is the 1-based position of the sub-channel whose destination
                // is 0x22. If none matches, FindIndex returns -1 and Channel comes out as 0.
                // Example: 0x22 at index 2 gives Channel 3.
                var subChannel = ObjectSet.Receiver1.SubChannelDestinations.ToList().FindIndex(o => o.PropValue == 0x22) + 1;
                var bundle = ObjectSet.Receiver1.BundleNumber.PropValue;
                return new CobranetAudioSource { Bundle = bundle, Channel = subChannel };
            }
            set
            {
                // Exactly one sub-channel, the one at position value.Channel, gets 0x22 and every
                // other one is cleared to 0. A Channel that is null or out of range clears them
                // all. This only changes the cached values and does not write to the device.
                for (int i = 0; i < ObjectSet.Receiver1.SubChannelDestinations.Count(); i++)
                {
                    ObjectSet.Receiver1.SubChannelDestinations.ElementAt(i).PropValue = (byte)((i + 1 == value.Channel) ? 0x22 : 0x00);
                }
                ObjectSet.Receiver1.BundleNumber.PropValue = (ushort)(value.Bundle ?? 0);
            }
        }

        public async Task SetMonitorSourceAsync(CobranetAudioSource source)
        {
            // A null Bundle counts as bundle 0, which means no monitor source.
            switch (source.Bundle ?? 0)
            {
                case 0:
                    // When turning monitoring off, the output is muted and then the code waits 500
                    // ms before the bundle is cleared.
                    await ObjectSet.DAChannel1.MuteState.SetAsync(true).ConfigureAwait(false);
                    await Task.Delay(TimeSpan.FromMilliseconds(500)).ConfigureAwait(false);
                    await ObjectSet.Receiver1.BundleNumber.SetAsync(0).ConfigureAwait(false);
                    break;
                default:
                    // The device is woken, its output enabled and the mute released before the
                    // receiver is routed, so audio can be heard once the bundle is set.
                    await ObjectSet.DeviceManager.SleepControlMode.SetAsync(false).ConfigureAwait(false);
                    await ObjectSet.DAChannel1.OutputEnable.SetAsync(true).ConfigureAwait(false);
                    await ObjectSet.DAChannel1.MuteState.SetAsync(false).ConfigureAwait(false);
                    // A null Channel defaults to channel 1. A Channel of 0 or less throws. Other
                    // sub-channels are not cleared on the device here.
                    await ObjectSet.Receiver1.SubChannelDestinations.ElementAt((source.Channel ?? 1) - 1).SetAsync(0x22).ConfigureAwait(false);
                    await ObjectSet.Receiver1.BundleNumber.SetAsync((ushort)(source.Bundle ?? 0)).ConfigureAwait(false);
                    break;
            }
        }

        public async Task<CobranetAudioSource> GetMonitorSourceAsync()
        {
            // Every sub-channel destination and the bundle are read from the device first, so
            // MonitorSource is computed from fresh values.
            foreach (var objectSetSubChannelDestination in ObjectSet.Receiver1.SubChannelDestinations.ToList()) await objectSetSubChannelDestination.GetAsync().ConfigureAwait(false);
            await ObjectSet.Receiver1.BundleNumber.GetAsync().ConfigureAwait(false);
            return MonitorSource;
        }

        /// <summary>
        /// The station has a single listen-in output, numbered 1. Level control is not offered on
        /// it.
        /// </summary>
        int IOutputChannel.ChannelNumber => 1;

        public Task SetChannelLevelAsync(double level)
        {
            throw new NotSupportedException();
        }

        public Task<double> GetChannelLevelAsync()
        {
            throw new NotSupportedException();
        }

        public double ChannelLevel
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override string ToString() => "MS528";

        public override Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() =>
            {
                // This call blocks, so it runs on the thread pool. A missing reply counts as not
                // this device type.
                var response = new RequestNetworkStatus().Send(IP.ToString(), this);
                if (response is null) return false;
                var systemType = response.SystemType;
                // Both the original J528 system type and the new-screen J528 system type are
                // accepted.
                return systemType == SystemTypes.Mic528CM1 ||
                       systemType == SystemTypes.Mic528CM2;
            });
        }

        public override async Task<string> GetMacAsync()
        {
            // The MAC address is looked up through ARP for the IP address, then cached in Mac.
            string mac = await ArpHelper.GetMacAddressAsync(IP).ConfigureAwait(false);
            Mac = mac;
            return Mac;
        }
    }
}
