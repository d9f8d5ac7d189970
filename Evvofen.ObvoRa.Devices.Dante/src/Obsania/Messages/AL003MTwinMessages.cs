// The AL003M messages, written for this build from their AL006 twins: each carries its twin's
// header fields and payload, but goes out as a conmon message through the Dante service with the
// AL003M amplifier byte (ObsaniaConmonMessage) instead of as a UDP datagram.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    /// <summary>
    /// Conmon message whose header fields and payload are those of an AL006 twin; the amplifier
    /// byte and the checksum are the conmon base's own.
    /// </summary>
    internal class AL003MTwinMessage : ObsaniaConmonMessage
    {
        protected AL003MTwinMessage(ObsaniaUDPMessage twin)
        {
            Twin = twin;
        }

        protected ObsaniaUDPMessage Twin { get; }
        private byte[] Frame => Twin.GetMessage();

        protected override AccHeader Header => (AccHeader)Frame[1];
        protected override AccCommander Commander => (AccCommander)Frame[2];
        protected override AccCommand Command => (AccCommand)Frame[4];
        protected override ushort PayloadSize => (ushort)((Frame[5] << 8) + Frame[6]);
        protected override byte[] BuildPayload() => Frame.Skip(HeaderSize).ToArray();

        internal static AL003MTwinMessage Of(ObsaniaUDPMessage twin) => new(twin);
    }

    internal class AL003MSetDanteLevelMessage(int level, bool muteState)
        : AL003MTwinMessage(new AL006SetDanteLevelMessageCH1(level, muteState));

    internal class AL003MSetMaskingLevelMessage(int level, bool muteState)
        : AL003MTwinMessage(new AL006SetMaskingLevelMessageCH1(level, muteState));

    internal class AL003MSwitchMaskingEQMessage(bool enable)
        : AL003MTwinMessage(new AL006SwitchMaskingEQMessageCH1(enable));

    /// <summary>
    /// One call sets both channels: the AL006 twins are one message per channel, so the secondary
    /// channel's message follows the primary's.
    /// </summary>
    internal class AL003MSetChannelLevelMessage(int level, bool muteState, int secondaryLevel, bool secondaryMuteState)
        : AL003MTwinMessage(new AL006SetChannelLevelMessageCH1(level, muteState))
    {
        public override async Task<byte[]> SendConmonMessageAsync(string danteServicePath, string danteNameTarget, string vendorName, AsyncSemaphore conmonLocker, TimeSpan? timeout = null)
        {
            var response = await base.SendConmonMessageAsync(danteServicePath, danteNameTarget, vendorName, conmonLocker, timeout).ConfigureAwait(false);
            await Of(new AL006SetChannelLevelMessageCH2(secondaryLevel, secondaryMuteState))
                .SendConmonMessageAsync(danteServicePath, danteNameTarget, vendorName, conmonLocker, timeout).ConfigureAwait(false);
            return response;
        }
    }

    /// <summary>
    /// The secondary channel follows the primary while CH2_APPLY_CH1 is set, so enabling it clears
    /// that register (ObsaniaAmpSecondaryChannel reads it back as SlaveAuto).
    /// </summary>
    internal class AL003MSetSlaveEnabledMessage()
        : AL003MTwinMessage(new AL006SetUserParameterMessage(new Dictionary<AccParameter, byte>()))
    {
        public bool SlaveEnabled
        {
            set => ((AL006SetUserParameterMessage)Twin).Properties[AccParameter.CH2_APPLY_CH1] = value ? (byte)0x00 : (byte)0x01;
        }
    }

    internal abstract class AL003MSetPassEQMessage(ObsaniaUDPMessage twin) : AL003MTwinMessage(twin)
    {
        /// <summary>
        /// Same values as <see cref="AL006SetPassEQMessageCH1.Slopes"/>.
        /// </summary>
        internal enum Slopes
        {
            Six = 0x00,
            Twelve = 0x01,
            Eighteen = 0x02,
            TwentyFour = 0x03
        };
    }

    internal class AL003MSetDanteHiPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(new AL006SetDanteHiPassMessageCH1(enabled, frequency, (AL006SetPassEQMessageCH1.Slopes)slope));

    internal class AL003MSetDanteLoPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(new AL006SetDanteLoPassMessageCH1(enabled, frequency, (AL006SetPassEQMessageCH1.Slopes)slope));

    internal class AL003MSetMaskingHiPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(new AL006SetMaskingHiPassMessageCH1(enabled, frequency, (AL006SetPassEQMessageCH1.Slopes)slope));

    internal class AL003MSetMaskingLoPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(new AL006SetMaskingLoPassMessageCH1(enabled, frequency, (AL006SetPassEQMessageCH1.Slopes)slope));

    internal class AL003MSetDanteEQMessage(int index, bool enable, double gain, int centerFrequency, double bandwidth)
        : AL003MTwinMessage(new AL006SetDanteEQMessageCH1(index, enable, gain, centerFrequency, bandwidth));

    internal class AL003MSetMaskingEqFilter(byte index, bool enable, double gain, int centerFrequency, double bandwidth)
        : AL003MTwinMessage(new AL006SetMaskingEqFilterCH1(index, enable, gain, centerFrequency, bandwidth));

    internal class AL003MSetLocateLevelMessage() : AL003MTwinMessage(new AL006SetLocateLevelMessage())
    {
        public double Level { set => ((AL006SetLocateLevelMessage)Twin).Level = value; }
    }

    internal class AL003MSetLocateEnableMessage() : AL003MTwinMessage(new AL006SetLocateEnableMessage())
    {
        public bool LocateEnabled { set => ((AL006SetLocateEnableMessage)Twin).LocateEnabled = value; }
    }

    internal class AL003MSetLocateTimeoutMessage() : AL003MTwinMessage(new AL006SetLocateTimeoutMessage())
    {
        public TimeSpan LocateTimeout { set => ((AL006SetLocateTimeoutMessage)Twin).LocateTimeout = value; }
    }

    internal class AL003MSetPoeTypeMessage() : AL003MTwinMessage(new AL006SetPoeTypeMessage())
    {
        public PoEType PoE { set => ((AL006SetPoeTypeMessage)Twin).PoE = value; }
    }

    internal class AL003MSetUsernameMessage(string username) : AL003MTwinMessage(new AL006SetUsernameMessage(username));

    internal class AL003MSetPasswordMessage(string password) : AL003MTwinMessage(new AL006SetPasswordMessage(password))
    {
        internal static byte[] GeneratePasswordBytes(string password) => AL006SetPasswordMessage.GeneratePasswordBytes(password);
    }

    internal class AL003MControlFirmwareStorageMessage(AccHeader header, AccFirmwareStorageType type, AccFirmwareStorageFunction function)
        : AL003MTwinMessage(new AL006ControlFirmwareStorageMessage(header, type, function));

    internal class AL003MSetFirmwareVersionMessage(Version version) : AL003MTwinMessage(new AL006SetFirmwareVersionMessage(version));

    internal class AL003MSendFirmwareChunkMessage(AccFirmwareStorageType type, ushort sequenceNumber, byte[] dataChunk)
        : AL003MTwinMessage(new AL006SendFirmwareChunkMessage(type, sequenceNumber, dataChunk));

    internal class AL003MResetFirmwareMessage() : AL003MTwinMessage(new AL006ResetFirmwareMessage());

    internal class AL003MFactoryResetMessage(byte[] factoryFile) : AL003MTwinMessage(new AL006FactoryResetMessage(factoryFile));

    /// <summary>
    /// Reads chosen parameters; the reply holds three-byte records (big-endian index, value) as for
    /// <see cref="AL006ReadUserParameterMessage"/>.
    /// </summary>
    internal class AL003MReadUserParameterMessage(params AccParameter[] indexes)
        : AL003MTwinMessage(new AL006ReadUserParameterMessage(indexes))
    {
        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(string danteServicePath, string danteNameTarget, string vendorName, AsyncSemaphore conmonLocker)
        {
            var payload = await SendConmonMessageAsync(danteServicePath, danteNameTarget, vendorName, conmonLocker).ConfigureAwait(false);
            return AL006ReadUserParameterMessage.ReadRecords(payload);
        }
    }

    /// <summary>
    /// Reads a run of parameters; the reply is read as for <see cref="AL006ReadSpecificParameterMessage"/>.
    /// </summary>
    internal class AL003MReadSpecifiyParameterMessage(AccParameter start, int total)
        : AL003MTwinMessage(new AL006ReadSpecificParameterMessage(null, start, total))
    {
        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(string danteServicePath, string danteNameTarget, string vendorName, AsyncSemaphore conmonLocker)
        {
            var payload = await SendConmonMessageAsync(danteServicePath, danteNameTarget, vendorName, conmonLocker, TimeSpan.FromMilliseconds(3000)).ConfigureAwait(false);
            return AL006ReadSpecificParameterMessage.ReadRun(payload);
        }
    }
}
