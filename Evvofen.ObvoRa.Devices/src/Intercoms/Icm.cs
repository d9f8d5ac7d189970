/*
 * Exposes the intercom device as one object that acts as its own output, input and BGM listener
 * channel, with each level tied to one DSP property on its IcmMib. Level setters write to the
 * device first and only then update the local copy, and getters read from the device and refresh
 * that copy, so a failed call leaves the copy as it was. The four CobraNet receiver gains carry
 * BGM, paging, tone and emergency in that order. The BGM source is handled by request messages
 * sent to the device's IP instead of through the MIB, and EQ save and load walk the MIB's band
 * list one band at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;

namespace Evvofen.ObvoRa.Devices.Intercoms
{
    public class Icm : ClassroomDevice<IcmMib>, IHasAudioOutputs<Icm>, IHasOutputs<Icm>,
        IDuckableBgmListenerChannel, IBgmListenerChannel, IAudioOutputChannel, IOutputChannel,
        IDuckableBgmListenerChannel<CobranetAudioSource>, IBgmListenerChannel<CobranetAudioSource>,
        IEQChannel, IPagingChannel, IToneChannel, IEmergencyChannel, IHandsetChannel,
        IMicInputChannel, IInputChannel
    {
        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        public Icm()
        {
            // Builds four receivers and two transmitters, each passed this device; the +1 turns
            // the zero-based loop index into a one-based number, so receivers are numbered 1 to 4
            // and transmitters 1 to 2.
            var receivers = new List<SnmpCobranetReceiver>();
            for (var i = 0; i < 4; i++) receivers.Add(new SnmpCobranetReceiver(this, i + 1));
            this.receivers = receivers;

            var transmitters = new List<SnmpCobranetTransmitter>();
            for (var i = 0; i < 2; i++) transmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            this.transmitters = transmitters;
        }

        public override Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes SystemTypeID => 
            Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes.Icm;

        /// <summary>
        /// Every channel number, in range or not, returns this same object because the device has
        /// one output channel; Channels likewise yields it exactly once.
        /// </summary>
        Icm IHasOutputs<Icm>.this[int channelNumber] => this;
        public IEnumerable<Icm> Channels
        {
            get { yield return this; }
        }

        int IOutputChannel.ChannelNumber => 1;
        /// <summary>
        /// The device write is awaited before ChannelLevel is set, so if SetAsync throws, the
        /// cached level keeps its old value.
        /// </summary>
        public async Task SetChannelLevelAsync(double level)
        {
            await Mib.DirectOutputGain.SetAsync(level).ConfigureAwait(false);
            ChannelLevel = level;
        }

        /// <summary>
        /// Reads the direct output gain from the device and stores it before returning, so
        /// ChannelLevel afterwards matches what was read.
        /// </summary>
        public async Task<double> GetChannelLevelAsync()
        {
            var level = await Mib.DirectOutputGain.GetAsync().ConfigureAwait(false);
            ChannelLevel = level;
            return ChannelLevel;
        }

        public double ChannelLevel { get; set; }

        /// <summary>
        /// Unlike the other levels, this property has no backing field: reading and writing go
        /// straight to the Value of the receiver 1 ducker depth, so SetBgmDuckLevelAsync writes
        /// Value again after SetAsync succeeds.
        /// </summary>
        public double BgmDuckLevel
        {
            get => Mib.CobranetReceiver1DuckLevel.Value;
            set => Mib.CobranetReceiver1DuckLevel.Value = value;
        }
        public async Task SetBgmDuckLevelAsync(double level)
        {
            await Mib.CobranetReceiver1DuckLevel.SetAsync(level).ConfigureAwait(false);
            BgmDuckLevel = level;
        }
        public async Task<double> GetBgmDuckLevelAsync()
        {
            double level = await Mib.CobranetReceiver1DuckLevel.GetAsync().ConfigureAwait(false);
            BgmDuckLevel = level;
            return level;
        }

        public CobranetAudioSource BgmSource { get; set; }
        /// <summary>
        /// Send is called synchronously and returns the reply directly, so the whole exchange is
        /// wrapped in Task.Run to keep the caller's thread free while waiting.
        /// </summary>
        public async Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            await Task.Run(() =>
            {
                // A source with both Bundle and Channel above zero, such as bundle 3 and channel
                // 2, gets a unicast connection; bundle 0 or channel 0 falls back to multicast.
                var req = new Evvofen.Garrinor.Messages.Objects.AnnouncementManager.DigitalAudioConnectionRequest()
                {
                    ResponseBehavior = Evvofen.Garrinor.Messages.ResponseBehaviors.DoNotRespond,
                    ConnectionType = source.Bundle > 0 && source.Channel > 0
                        ? Evvofen.Garrinor.Messages.Objects.AnnouncementManager.DigitalAudioConnectionTypes.UnicastFlow
                        : Evvofen.Garrinor.Messages.Objects.AnnouncementManager.DigitalAudioConnectionTypes.MulticastFlow,
                    ConnectionID = 0xFFFE,
                    ChannelNumber = 1,
                    BundleOrPortNumber = (ushort?)source.Bundle ?? 0,
                    CobranetChannelOrRtpPayload = (byte?)source.Channel ?? 0,
                    IONumber = 1,
                    IsAllCall = true
                };

                var rsp = req.Send(IP.ToString(), this);
                // A null reply is treated as a timeout and any nonzero status as a rejection; both
                // throw inside the task, so awaiting it raises them and BgmSource stays unchanged.
                if (rsp == null) throw new TimeoutException("No reply");
                if (rsp.StatusCode > 0) throw new Exception("Request was rejected");

                BgmSource = source;
            });
        }
        /// <summary>
        /// Asks for the status of receiver 1 and builds a new source from the reply's bundle and
        /// channel; it does not update BgmSource, which only reflects the last successful set.
        /// </summary>
        public Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            return Task.Run(() =>
            {
                var req = new Evvofen.Garrinor.Messages.Objects.AnnouncementManager.ConnectionStatusRequest()
                {
                    Mode = Evvofen.Garrinor.Messages.Objects.AnnouncementManager.ConnectionStatusRequest.TransceiverMode.Receiver,
                    TransceiverNumber = 1
                };

                var rsp = req.Send(IP.ToString(), this);
                if (rsp == null) throw new TimeoutException("No reply");
                if (rsp.StatusCode > 0) throw new Exception("Request was rejected");

                return new CobranetAudioSource()
                {
                    Bundle = rsp.BundleOrGroupNumber,
                    Channel = rsp.CobranetChannel
                };
            });
        }

        /// <summary>
        /// Like BgmDuckLevel, this passes through to receiver 1's gain Value instead of keeping its
        /// own field.
        /// </summary>
        public double BgmLevel
        {
            get => Mib.CobranetReceiver1Gain.Value;
            set => Mib.CobranetReceiver1Gain.Value = value;
        }
        public async Task SetBgmLevelAsync(double level)
        {
            await Mib.CobranetReceiver1Gain.SetAsync(level).ConfigureAwait(false);
            BgmLevel = level;
        }
        public async Task<double> GetBgmLevelAsync()
        {
            double level = await Mib.CobranetReceiver1Gain.GetAsync().ConfigureAwait(false);
            BgmLevel = level;
            return level;
        }

        /// <summary>
        /// Kept only in memory; nothing here sends it to the device.
        /// </summary>
        double IEQChannel.EqGain { get; set; }
        public IEnumerable<IEQCurveBand> EQBands => Mib.MasterEQ;
        /// <summary>
        /// Bands are saved one after another in MasterEQ order; if one band throws, the bands after
        /// it are not saved, and LoadEQAsync stops the same way.
        /// </summary>
        public async Task SaveEQAsync()
        {
            foreach (var band in EQBands)
                await band.SaveAsync().ConfigureAwait(false);
        }
        public async Task LoadEQAsync()
        {
            foreach (var band in EQBands)
                await band.LoadAsync().ConfigureAwait(false);
        }

        public double PagingLevel { get; set; }
        /// <summary>
        /// Paging uses receiver 2's gain, tone uses receiver 3 and emergency uses receiver 4.
        /// </summary>
        public async Task SetPagingLevelAsync(double level)
        {
            await Mib.CobranetReceiver2Gain.SetAsync(level).ConfigureAwait(false);
            PagingLevel = level;
        }
        public async Task<double> GetPagingLevelAsync()
        {
            var level = await Mib.CobranetReceiver2Gain.GetAsync().ConfigureAwait(false);
            PagingLevel = level;
            return PagingLevel;
        }

        public double ToneLevel { get; set; }
        public async Task SetToneLevelAsync(double level)
        {
            await Mib.CobranetReceiver3Gain.SetAsync(level).ConfigureAwait(false);
            ToneLevel = level;
        }
        public async Task<double> GetToneLevelAsync()
        {
            var level = await Mib.CobranetReceiver3Gain.GetAsync().ConfigureAwait(false);
            ToneLevel = level;
            return ToneLevel;
        }

        public double EmergencyLevel { get; set; }
        public async Task SetEmergencyLevelAsync(double level)
        {
            await Mib.CobranetReceiver4Gain.SetAsync(level).ConfigureAwait(false);
            EmergencyLevel = level;
        }
        public async Task<double> GetEmergencyLevelAsync()
        {
            var level = await Mib.CobranetReceiver4Gain.GetAsync().ConfigureAwait(false);
            EmergencyLevel = level;
            return EmergencyLevel;
        }

        public double HandsetLevel { get; set; }
        /// <summary>
        /// Handset and mic levels use the handset output gain and the intercom mic gain, not a
        /// CobraNet receiver.
        /// </summary>
        public async Task SetHandsetLevelAsync(double level)
        {
            await Mib.HandsetOutputGain.SetAsync(level).ConfigureAwait(false);
            HandsetLevel = level;
        }
        public async Task<double> GetHandsetLevelAsync()
        {
            double level = await Mib.HandsetOutputGain.GetAsync().ConfigureAwait(false);
            HandsetLevel = level;
            return level;
        }

        public double MicLevel { get; set; }
        public async Task SetMicLevelAsync(double level)
        {
            await Mib.IntercomMicGain.SetAsync(level).ConfigureAwait(false);
            MicLevel = level;
        }
        public async Task<double> GetMicLevelAsync()
        {
            var level = await Mib.IntercomMicGain.GetAsync().ConfigureAwait(false);
            MicLevel = level;
            return MicLevel;
        }

        /// <summary>
        /// The device presents one mic input, numbered 1 like its single output channel.
        /// </summary>
        int IInputChannel.InputNumber => 1;
    }
}
