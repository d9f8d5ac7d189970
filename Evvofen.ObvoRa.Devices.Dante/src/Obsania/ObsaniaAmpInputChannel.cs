/*
 * Presents an amplifier's network audio input as a level and a mute value. Getters read bytes from
 * the owner's parameter snapshot and decode them. Setters send one message that holds level and
 * mute together, so each setter first makes sure the other value is known, then stores the new
 * value and clears the owner's cache.
 */
using System;
using System.Threading.Tasks;

using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    /// <summary>
    /// Network audio input of a ObsaniaAmp; reads come from the owner's full parameter snapshot and
    /// writes send one message carrying both level and mute.
    /// </summary>
    public class ObsaniaAmpInputChannel : IDanteInput
    {
        public ObsaniaAmpInputChannel(ObsaniaAmp owner, string name)
        {
            this.Owner = owner;
            this.Name = name;
        }
        ObsaniaAmp Owner { get; }
        public string Name { get; set; }
        public int InputNumber { get; set; }
        #region IMutable

        public bool? MuteState { get; set; }

        public async Task<bool> GetMuteStateAsync()
        {
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);

            // Only a byte equal to 0x01 reads as muted; any other value gives false.
            this.MuteState = allData[AccParameter.MUTE_DANTE] == 0x01;

            return this.MuteState.Value;
        }

        public async Task SetMuteStateAsync(bool muteState)
        {
            // The outgoing message carries level and mute together, so both are read from the
            // device when mute is unknown or level is 0. A real level of exactly 0 dB (raw 500)
            // also counts as unknown and triggers the read.
            if (this.NetworkInputLevel == 0 || !this.MuteState.HasValue)
            {
                await this.GetNetworkInputLevelAsync();
                await this.GetMuteStateAsync();
            }
            await this.SetInputPropertiesAsync((int)this.NetworkInputLevel, muteState);
            this.MuteState = muteState;
            this.Owner.ClearCache();
        }

        #endregion

        public double NetworkInputLevel { get; set; }

        public async Task<double> GetNetworkInputLevelAsync()
        {
            var allData = await this.Owner.GetAllDataAsync(true).ConfigureAwait(false);

            var levelBytes = new byte[]
            {
                allData[AccParameter.VOL_DANTE],
                allData[AccParameter.VOL_DANTE_H],
            };
            // The low byte comes before the high byte, and BitConverter decodes them in the
            // machine's byte order. The signed tenths are offset by 50, so raw 400 gives 400 /
            // 10.0 - 50 = -10 dB.
            var convertedLevel = (BitConverter.ToInt16(levelBytes, 0)) / 10.0 - 50;
            this.NetworkInputLevel = convertedLevel;
            return this.NetworkInputLevel;
        }

        public async Task SetNetworkInputLevelAsync(double level)
        {
            if (this.NetworkInputLevel == 0 || !this.MuteState.HasValue)
            {
                await this.GetNetworkInputLevelAsync();
                await this.GetMuteStateAsync();
            }
            if (this.MuteState == null)
                throw new InvalidOperationException("Channel mute state unknown");
            // The level is cast to int, which truncates toward zero, so -10.7 is sent as -10.
            await this.SetInputPropertiesAsync((int)level, this.MuteState.Value);
            this.NetworkInputLevel = level;
            this.Owner.ClearCache();
        }

        public async Task SetInputPropertiesAsync(int level, bool muteState)
        {
            var msg = new AL003MSetDanteLevelMessage(level, muteState);
            // Sending throws InvalidOperationException when the owner's DanteName is null.
            await msg.SendConmonMessageAsync(
                this.Owner.DanteServicePath,
                this.Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                this.Owner.Vendor,
                this.Owner.CommunicationLocker);
        }

        public override string ToString()
        {
            return "Dante Input";
        }
    }
}
