namespace Evvofen.ObvoRa.Devices.TitanOne
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Threading.Tasks;

    using Evvofen.ObvoRa.Devices.Configuration;
    using Lextm.SharpSnmpLib;
    using Lextm.SharpSnmpLib.Messaging;

    using Evvofen.ObvoRa.Devices.TitanOne.Model;
    using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;

    using MonitorPoint = Evvofen.ObvoRa.Devices.Configuration.MonitorPoint;

    /// <summary>
    /// Level readings, monitor level and soundmasking load/save of a TitanOne channel, which the
    /// channel's interfaces ask for and the other built pieces of TitanOneFrame do not hold. Meter
    /// names are those the ambient polling (TitanOneFrame.AmbientPollingAndLevels) and the monitor
    /// meter of the frame use. Also the T112 analysis modes and the remote ZOP sensor read that
    /// TitanOneFrame.SoundmaskingEqAndAmbient and TitanOneFrame.AmbientPollingAndLevels use.
    /// </summary>
    public abstract partial class TitanOneFrame
    {
        public partial class TitanOneChannel
        {
            /// <summary>
            /// AnalysisMode values of an ambient channel. The enum stands in
            /// TitanOneFrame.NoiseAndProgramLevels, a file of another version that stays out of the
            /// build; TitanOneFrame.SoundmaskingEqAndAmbient uses it.
            /// </summary>
            enum T112AmbientProcessingMode
            {
                Off = 0,
                Fixed = 1,
                Automatic = 2,
                Calibrate = 3,
            }

            /// <summary>
            /// Reads one level of a remote ZOP sensor (an SNMPv1 get of <paramref name="oid"/> on the
            /// ZOP at <paramref name="ip"/>, port 161, read community "public").
            /// </summary>
            private static async Task<double> GetLevelAsync(string oid, string ip)
            {
                var variables = new List<Variable> { new Variable(new ObjectIdentifier(oid)) };
                var endpoint = new IPEndPoint(IPAddress.Parse(ip), 161);
                IList<Variable> result = await Task.Run(() => Messenger.Get(VersionCode.V1, endpoint,
                    new OctetString("public"), variables, (int)Defaults.Timeout.TotalMilliseconds)).ConfigureAwait(false);
                return double.Parse(result[0].Data.ToString(), CultureInfo.InvariantCulture);
            }

            private async Task<double> GetMeterValueAsync(string name)
            {
                Meter m = (await Owner.GetCachedMetersAsync().ConfigureAwait(false)).Find(mi => mi.Name == name);
                if (m == null)
                    throw new InvalidOperationException($"Could not find meter {name}");

                Meter value = await (await Owner.GetConnectionAsync().ConfigureAwait(false))
                    .GetAsync<Meter>($"/dsp/meters/{m.Id}").ConfigureAwait(false);
                if (value?.Value == null)
                    throw new InvalidOperationException($"Could not get meter {name}");

                return value.Value.Value;
            }

            private async Task<AmbientChannel> GetAmbientChannelAsync()
            {
                AmbientChannel channel = await (await Owner.GetConnectionAsync().ConfigureAwait(false))
                    .GetAsync<AmbientChannel>(PathAmbientChannel).ConfigureAwait(false);
                return channel ?? throw new InvalidOperationException("Could not get ambient channel");
            }

            public Task<double> GetProgramLevelAsync()
                => GetMeterValueAsync($"Block Main.Chan Proc {ChannelNumber}.Program Level Sensor");

            public Task<double> GetOverallLevelAsync()
                => GetMeterValueAsync($"Block Main.Chan Proc {ChannelNumber}.Output Level Sensor");

            public async Task<double> GetCombinedRemoteLevelAsync()
                => (await GetAmbientChannelAsync().ConfigureAwait(false)).CombinedRemoteReading
                   ?? throw new InvalidOperationException("Could not get combined remote level");

            public async Task<double> GetCurrentGainAsync()
                => (await GetAmbientChannelAsync().ConfigureAwait(false)).CalculatedGain
                   ?? throw new InvalidOperationException("Could not get current gain");

            /// <summary>
            /// Points the frame's monitor at this channel's point, then reads the monitor meter.
            /// </summary>
            public async Task<double> GetMonitorLevelAsync(MonitorPoint point)
            {
                await SetMonitorPointAsync(point).ConfigureAwait(false);
                return await GetMeterValueAsync("Block Main.Test Processing.Monitor Meter").ConfigureAwait(false);
            }

            public async Task LoadSoundmaskingAsync()
            {
                await GetSoundmaskingEnabledAsync().ConfigureAwait(false);
                await GetSoundmaskingNoiseLevelAsync().ConfigureAwait(false);
                await GetSoundmaskingNoiseTypeAsync().ConfigureAwait(false);
                foreach (var band in SoundmaskBands)
                    await band.LoadAsync().ConfigureAwait(false);
            }

            public async Task SaveSoundmaskingAsync()
            {
                await SetSoundmaskingEnabledAsync(SoundmaskingEnabled).ConfigureAwait(false);
                await SetSoundmaskingNoiseLevelAsync(NoiseLevel).ConfigureAwait(false);
                await SetSoundmaskingNoiseTypeAsync(SoundmaskingNoiseType).ConfigureAwait(false);
                foreach (var band in SoundmaskBands)
                    await band.SaveAsync().ConfigureAwait(false);
            }
        }
    }
}
