/*
 * Exposes the single audio output of an Srm as paging, tone, BGM, emergency, handset and
 * direct-output levels plus two EQ curves. Levels and EQ bands live in the owner's Mib objects:
 * each Set…Async writes through a Mib object and then updates the property, and each Get…Async
 * reads the value back and stores it. The BGM source is handled instead by Garrinor connection
 * messages sent to the owner's IP. Receiver 1 carries the BGM gain and duck level, receiver 2
 * paging, receiver 3 tone and receiver 4 emergency.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;

namespace Evvofen.ObvoRa.Devices.Intercoms
{
    public class SrmOutput
        : IDuckableBgmListenerChannel<CobranetAudioSource>
        , IToneChannel
        , IPagingChannel
        , IEQChannel
        , IDirectOutEQChannel
    {
        /// <summary>
        /// The owning Srm supplies the Mib and the IP on every access, so this output sees the
        /// owner's current values instead of copies.
        /// </summary>
        private readonly Srm _owner;

        internal SrmOutput(Srm owner)
        {
            _owner = owner;
        }

        private SrmMib Mib => _owner.Mib;

        private System.Net.IPAddress IP => _owner.IP;


        int IOutputChannel.ChannelNumber => 1;

        /// <summary>
        /// Bands are saved one after another; if one throws, the remaining bands are skipped and
        /// those already saved stay written.
        /// </summary>
        public async Task SaveEQAsync()
        {
            foreach (var band in EQBands)
            {
                await band.SaveAsync().ConfigureAwait(false);
            }
        }

        public async Task LoadEQAsync()
        {
            // Loads bands in the same order as saving, and stops at the first band that throws.
            foreach (var band in EQBands)
            {
                await band.LoadAsync().ConfigureAwait(false);
            }
        }

        public double ChannelLevel { get; set; }

        /// <summary>
        /// The channel level is the owner's overall gain rather than any single receiver's gain.
        /// </summary>
        public async Task SetChannelLevelAsync(double level)
        {
            await Mib.OverallGain.SetAsync((Gain)level).ConfigureAwait(false);
            ChannelLevel = level;
        }

        public async Task<double> GetChannelLevelAsync()
        {
            var overall = await Mib.OverallGain.GetAsync().ConfigureAwait(false);
            ChannelLevel = (double)overall;
            return ChannelLevel;
        }

        /// <summary>
        /// BgmDuckLevel and BgmLevel read and write the Mib object's Value directly, so their state
        /// lives in the Mib, not in a field of this class as with the other levels.
        /// </summary>
        public double BgmDuckLevel
        {
            get => (double)Mib.CobranetReceiver1DuckLevel.Value;
            set => Mib.CobranetReceiver1DuckLevel.Value = (FixedPoint8X23)value;
        }

        public async Task SetBgmDuckLevelAsync(double level)
        {
            await Mib.CobranetReceiver1DuckLevel.SetAsync((FixedPoint8X23)level).ConfigureAwait(false);
            // Assigning the property after SetAsync stores the converted level in the Mib object's
            // Value as well.
            BgmDuckLevel = level;
        }

        public async Task<double> GetBgmDuckLevelAsync()
        {
            var duckLevel = await
                Mib.CobranetReceiver1DuckLevel.GetAsync().ConfigureAwait(false);

            return BgmDuckLevel = (double)duckLevel;
        }

        public double BgmLevel
        {
            get => (double)Mib.CobranetReceiver1Gain.Value;
            set => Mib.CobranetReceiver1Gain.Value = (Gain)value;
        }

        public async Task SetBgmLevelAsync(double level)
        {
            await Mib.CobranetReceiver1Gain.SetAsync((Gain)level).ConfigureAwait(false);
            BgmLevel = level;
        }

        public async Task<double> GetBgmLevelAsync()
        {
            var l = await Mib.CobranetReceiver1Gain.GetAsync().ConfigureAwait(false);

            return BgmLevel = (double)l;
        }

        public CobranetAudioSource BgmSource { get; set; }

        public Task SetBgmSourceAsync(CobranetAudioSource source)
        {
            return Task.Run(() => {
                // A positive Bundle together with a positive Channel selects NetworkBasedSrmBgm;
                // anything else, such as Bundle 0 with Channel 5, selects CobranetBasedBgm. A
                // Bundle or Channel that is null is sent as 0.
                DigitalAudioConnectionRequest request = new DigitalAudioConnectionRequest() {
                    ResponseBehavior = Evvofen.Garrinor.Messages.ResponseBehaviors.ImmediateResponse,
                    ConnectionType = source.Bundle > 0 && source.Channel > 0
                        ? DigitalAudioConnectionTypes.NetworkBasedSrmBgm
                        : DigitalAudioConnectionTypes.CobranetBasedBgm,
                    ConnectionID = ushort.MaxValue - 1,
                    ChannelNumber = 1,
                    BundleOrPortNumber = (ushort?)source.Bundle ?? default,
                    CobranetChannelOrRtpPayload = (byte?)source.Channel ?? default,
                    IONumber = 1,
                    IsAllCall = true
                };

                var response = request.Send(IP.ToString(), this);

                if (response == null)
                    throw new TimeoutException("No reply");

                // Any positive status code counts as a rejection; BgmSource is replaced only after
                // an accepted reply.
                if (response.StatusCode > 0)
                    throw new Exception("Request was rejected");

                this.BgmSource = source;
            });
        }

        public Task<CobranetAudioSource> GetBgmSourceAsync()
        {
            return Task.Run(() => {
                // Queries receiver transceiver 1 and builds a new source from the reply; the
                // result is returned without being stored in BgmSource.
                ConnectionStatusRequest r = new ConnectionStatusRequest() {
                    Mode = ConnectionStatusRequest.TransceiverMode.Receiver,
                    TransceiverNumber = 1
                };

                var response = r.Send(IP.ToString(), this);

                if (response == null)
                    throw new TimeoutException("No reply");

                if (response.StatusCode > 0)
                    throw new Exception("Request was rejected");

                return new CobranetAudioSource() {
                    Bundle = response.BundleOrGroupNumber,
                    Channel = response.CobranetChannel
                };
            });
        }

        /// <summary>
        /// Stored only in this object; no Mib object backs it.
        /// </summary>
        double IEQChannel.EqGain { get; set; }

        /// <summary>
        /// Main bands come from MasterEQ and direct-output bands from DirectOutEQ; SaveEQAsync and
        /// LoadEQAsync cover only the main bands.
        /// </summary>
        public IEnumerable<IEQCurveBand> EQBands => Mib.MasterEQ;

        public double HandsetLevel { get; set; }

        /// <summary>
        /// Handset and direct outputs have their own gains in the Mib, separate from the overall
        /// gain behind ChannelLevel.
        /// </summary>
        public async Task SetHandsetLevelAsync(double level)
        {
            await Mib.HandsetOutputGain.SetAsync((Gain)level).ConfigureAwait(false);
            HandsetLevel = level;
        }

        public async Task<double> GetHandsetLevelAsync()
        {
            var gain = await Mib.HandsetOutputGain.GetAsync().ConfigureAwait(false);
            return HandsetLevel = (double)gain;
        }

        public double DirectOutLevel { get; set; }

        public async Task SetDirectOutLevelAsync(double level)
        {
            await Mib.DirectOutputGain.SetAsync((Gain)level).ConfigureAwait(false);
            DirectOutLevel = level;
        }

        public async Task<double> GetDirectOutLevelAsync()
        {
            var gain = await Mib.DirectOutputGain.GetAsync().ConfigureAwait(false);
            return DirectOutLevel = (double)gain;
        }

        public IEnumerable<IEQCurveBand> DirectOutEQBands => Mib.DirectOutEQ;

        public double EmergencyLevel { get; set; }

        public async Task SetEmergencyLevelAsync(double level)
        {
            await Mib.CobranetReceiver4Gain.SetAsync((Gain)level).ConfigureAwait(false);
            EmergencyLevel = level;
        }

        public async Task<double> GetEmergencyLevelAsync()
        {
            var gain = await Mib.CobranetReceiver4Gain.GetAsync().ConfigureAwait(false);
            return EmergencyLevel = (double)gain;
        }

        public double ToneLevel { get; set; }

        public async Task SetToneLevelAsync(double level)
        {
            await Mib.CobranetReceiver3Gain.SetAsync((Gain)level).ConfigureAwait(false);
            ToneLevel = level;
        }

        public async Task<double> GetToneLevelAsync()
        {
            var gain = await Mib.CobranetReceiver3Gain.GetAsync().ConfigureAwait(false);
            return ToneLevel = (double)gain;
        }

        public double PagingLevel { get; set; }

        public async Task SetPagingLevelAsync(double level)
        {
            await Mib.CobranetReceiver2Gain.SetAsync((Gain)level).ConfigureAwait(false);
            PagingLevel = level;
        }

        public async Task<double> GetPagingLevelAsync()
        {
            var gain = await Mib.CobranetReceiver2Gain.GetAsync().ConfigureAwait(false);
            return PagingLevel = (double)gain;
        }
    }
}
