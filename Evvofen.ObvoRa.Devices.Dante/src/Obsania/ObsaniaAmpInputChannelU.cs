/*
 * Drives the Dante input of an ObsaniaAmpU, and the owner supplies both the data it reads and the
 * target of its messages. Each getter fetches the owner's full data payload, decodes one field,
 * and caches it in MuteState or NetworkInputLevel. Each setter needs the other cached value,
 * because level and mute are always sent together through SetInputPropertiesAsync, which writes to
 * two channels.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    /// <summary>
    /// Dante input of a ObsaniaAmpU, where level and mute are always written together.
    /// </summary>
    public class ObsaniaAmpInputChannelU : IDanteInput
    {

        #region Constructor & members
        public ObsaniaAmpInputChannelU(ObsaniaAmpU owner, string name)
        {
            Owner = owner;
            Name = name;
        }
        private ObsaniaAmpU Owner { get; }
        #endregion

        #region Implementation of IInputChannel

        public string Name { get; set; }
        public int InputNumber { get; set; }
        public bool? MuteState { get; set; }

        public async Task<bool> GetMuteStateAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
            // Only a stored byte of 1 counts as muted, and any other value reads as unmuted.
            MuteState = payload[AccParameter.MUTE_DANTE] == 1;
            return (bool)MuteState;
        }

        public async Task SetMuteStateAsync(bool muteState)
        {
            // Level and mute go out in one message, so the current level is sent again, cut to an
            // int. A level of 0 counts as not yet read and is read first.
            if (NetworkInputLevel == 0) await GetNetworkInputLevelAsync().ConfigureAwait(false);
            await SetInputPropertiesAsync((int)NetworkInputLevel, muteState);
            MuteState = muteState;
        }
        #endregion

        #region Dante Input properties
        public double NetworkInputLevel { get; set; }
        public async Task<double> GetNetworkInputLevelAsync()
        {
            var payload = await Owner.GetAllDataUAsync(true).ConfigureAwait(false);
            var levelBytes = new byte[] { payload[AccParameter.VOL_DANTE], payload[AccParameter.VOL_DANTE_H] };
            // The two bytes are joined in the machine's byte order into a signed value in tenths,
            // and then 50 is subtracted. For example, low 0x2C and high 0x01 on a little-endian
            // host give 300, and 300 / 10 - 50 is -20.0.
            var convertedLevel = BitConverter.ToInt16(levelBytes, 0) / 10.0 - 50.0;
            NetworkInputLevel = convertedLevel;
            return NetworkInputLevel;
        }

        public async Task SetNetworkInputLevelAsync(double level)
        {
            // MuteState must already be known from GetMuteStateAsync or SetMuteStateAsync, or this
            // throws without sending anything.
            if (!MuteState.HasValue) throw new InvalidOperationException("Channel mute state unknown");
            // The level sent is truncated toward zero, so -20.7 goes out as -20, while
            // NetworkInputLevel keeps -20.7.
            await SetInputPropertiesAsync((int)level, (bool)MuteState);
            NetworkInputLevel = level;
        }

        public async Task SetInputPropertiesAsync(int level, bool muteState)
        {
            // The same level and mute are sent to CH1 and then CH2, each with a 5-second timeout.
            // If the CH1 send throws, CH2 is not sent.
            AL006SetDanteLevelMessageCH1 msg = new AL006SetDanteLevelMessageCH1(level, muteState);
            await msg.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);

            AL006SetDanteLevelMessageCH2 msg2 = new AL006SetDanteLevelMessageCH2(level, muteState);
            await msg2.SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        }
        #endregion

        public override string ToString()
        {
            return "Dante Input";
        }
    }
}
