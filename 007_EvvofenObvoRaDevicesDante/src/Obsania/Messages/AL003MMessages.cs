using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    // The AL003M messages go through conmon on the Dante service (ObsaniaConmonMessage); each one
    // builds the same payload as its AL006 twin, which goes straight to the amplifier over UDP.

    /// <summary>Twin of <see cref="AL006SetLevelMessage"/>.</summary>
    internal abstract class AL003MSetLevelMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_OUTVOL;
        protected abstract int LevelType { get; }
        protected override ushort PayloadSize => 7;

        protected AL003MSetLevelMessage(int level, bool muteState)
        {
            Level = level;
            MuteState = muteState;
        }

        public int Level { get; }
        public bool MuteState { get; }

        // Tenths of a decibel offset by 500, as in the twin.
        protected virtual ushort LevelToDeviceLevel(int level) => (ushort)((level * 10) + 500);

        protected override byte[] BuildPayload()
        {
            var bytes = BitConverter.GetBytes(LevelToDeviceLevel(Level));
            if (MuteState)
                bytes[1] |= 0x80;
            return new byte[] { 0x01, (byte)LevelType, bytes[0], 0xFF, bytes[1], 0xFF, 0x00 };
        }
    }

    /// <summary>Twin of <see cref="AL006SetDanteLevelMessageCH1"/>.</summary>
    internal class AL003MSetDanteLevelMessage(int level, bool muteState) : AL003MSetLevelMessage(level, muteState)
    {
        protected override int LevelType => 2;
    }

    /// <summary>Twin of <see cref="AL006SetMaskingLevelMessageCH1"/>: whole decibels offset by 50.</summary>
    internal class AL003MSetMaskingLevelMessage(int level, bool muteState) : AL003MSetLevelMessage(level, muteState)
    {
        protected override int LevelType => 0x03;
        protected override ushort LevelToDeviceLevel(int level) => (ushort)(level + 50);
    }

    /// <summary>Twin of <see cref="AL006SetParametricEQMessage"/>.</summary>
    internal abstract class AL003MSetParametricEQMessage : ObsaniaConmonMessage
    {
        protected AL003MSetParametricEQMessage(int index, bool enable, double gain, int centerFrequency, double bandwidth)
        {
            if (gain < -20 || gain > 20)
            {
                throw new ArgumentException(string.Format("Gain must be between {0} and {1}", -20, 20), nameof(gain));
            }
            Index = index;
            Enable = enable;
            Gain = gain;
            CenterFrequency = centerFrequency;
            Q = bandwidth;
        }

        internal int Index { get; }
        internal double Gain { get; }
        internal bool Enable { get; }
        internal int CenterFrequency { get; }
        protected double Q { get; }
        protected abstract byte EqIndex { get; }
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_PEQ;
        protected override ushort PayloadSize => 12;

        protected override byte[] BuildPayload()
        {
            var centerFrequency = BitConverter.GetBytes((ushort)CenterFrequency);
            if (Enable)
                centerFrequency[1] |= 0x80;
            var qfactor = BitConverter.GetBytes((ushort)(Q * 100));
            return new byte[]
            {
                0x01, 0x01, 0x01, 0xFF, EqIndex, 0xFF, (byte)(Gain * 2 + 40), centerFrequency[1], centerFrequency[0],
                qfactor[1], qfactor[0], 0x00
            };
        }
    }

    /// <summary>Twin of <see cref="AL006SetDanteEQMessageCH1"/>: indexes 1–3 are slots 5–7, 4–6 are 31–33.</summary>
    internal class AL003MSetDanteEQMessage : AL003MSetParametricEQMessage
    {
        public AL003MSetDanteEQMessage(int index, bool enable, double gain, int centerFrequency, double bandwidth)
            : base(index, enable, gain, centerFrequency, bandwidth)
        {
            if (index < 1 || index > 6)
                throw new ArgumentOutOfRangeException(nameof(index));
            EqIndex = (byte)(index <= 3 ? index + 4 : index + 27);
        }

        protected override byte EqIndex { get; }
    }

    /// <summary>Twin of <see cref="AL006SetMaskingEqFilterCH1"/>: indexes 1–18 are slots 10–27.</summary>
    internal class AL003MSetMaskingEqFilter : AL003MSetParametricEQMessage
    {
        public AL003MSetMaskingEqFilter(byte index, bool enable, double gain, int centerFrequency, double bandwidth)
            : base(index, enable, gain, centerFrequency, bandwidth)
        {
            if (index < 1 || index > 18)
                throw new ArgumentOutOfRangeException(nameof(index));
            EqIndex = (byte)(index + 9);
        }

        protected override byte EqIndex { get; }
    }

    /// <summary>Twin of <see cref="AL006SetPassEQMessageCH1"/> (pass filters, not shelving).</summary>
    internal abstract class AL003MSetPassEQMessage : ObsaniaConmonMessage
    {
        internal enum FilterClasses
        {
            HiPass = 0x01,
            LoPass = 0x02
        };

        internal enum Slopes
        {
            Six = 0x00,
            Twelve = 0x01,
            Eighteen = 0x02,
            TwentyFour = 0x03
        };

        protected AL003MSetPassEQMessage(bool enabled, FilterClasses @class, double frequency, Slopes slope)
        {
            Enabled = enabled;
            Class = @class;
            Frequency = frequency;
            Slope = slope;
        }

        internal bool Enabled { get; }
        internal FilterClasses Class { get; }
        internal double Frequency { get; }
        internal Slopes Slope { get; }
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_HLPF;
        protected override ushort PayloadSize => 9;
        protected abstract byte FilterType { get; }

        protected override byte[] BuildPayload()
        {
            var freq = BitConverter.GetBytes((ushort)Frequency);
            if (Enabled)
                freq[1] |= 0x80;
            // Zero shelf gain is sent as (0 + 12) * 10, as in the twin.
            return new byte[] { 0x01, FilterType, 0x01, (byte)Class, freq[1], freq[0], (byte)Slope, 120 };
        }
    }

    internal class AL003MSetDanteHiPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(enabled, FilterClasses.HiPass, frequency, slope)
    {
        protected override byte FilterType => 2;
    }

    internal class AL003MSetMaskingHiPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(enabled, FilterClasses.HiPass, frequency, slope)
    {
        protected override byte FilterType => 0x03;
    }

    internal class AL003MSetMaskingLoPassMessage(bool enabled, int frequency, AL003MSetPassEQMessage.Slopes slope)
        : AL003MSetPassEQMessage(enabled, FilterClasses.LoPass, frequency, slope)
    {
        protected override byte FilterType => 0x03;
    }

    /// <summary>Twin of <see cref="AL006ControlFirmwareStorageMessage"/>.</summary>
    internal class AL003MControlFirmwareStorageMessage : ObsaniaConmonMessage
    {
        internal AL003MControlFirmwareStorageMessage(AccHeader header, AccFirmwareStorageType type, AccFirmwareStorageFunction function)
        {
            Header = header;
            StorageType = type;
            Function = function;
        }

        protected override AccHeader Header { get; }
        protected override AccCommand Command => AccCommand.ACC_CMD_CFS;
        internal AccFirmwareStorageType StorageType { get; }
        internal AccFirmwareStorageFunction Function { get; }

        protected override ushort PayloadSize => Header switch
        {
            AccHeader.ACC_HEADER_ECHO => 7,
            AccHeader.ACC_HEADER_WRITE => 7,
            AccHeader.ACC_HEADER_READ => 9,
            _ => 0,
        };

        protected override byte[] BuildPayload() => new byte[] { (byte)StorageType, (byte)Function, 0 };
    }

    /// <summary>Twin of <see cref="AL006SetFirmwareVersionMessage"/>: each part goes as the hex digits it is written with.</summary>
    internal class AL003MSetFirmwareVersionMessage(Version version)
        : AL003MControlFirmwareStorageMessage(AccHeader.ACC_HEADER_WRITE, AccFirmwareStorageType.Amplifier, AccFirmwareStorageFunction.Version)
    {
        public Version Version { get; } = version;
        protected override ushort PayloadSize => 13;

        protected override byte[] BuildPayload() => new byte[]
        {
            (byte)StorageType,
            (byte)Function,
            byte.Parse(Version.Major.ToString(), System.Globalization.NumberStyles.HexNumber),
            byte.Parse(Version.Minor.ToString(), System.Globalization.NumberStyles.HexNumber),
            byte.Parse(Version.Build.ToString(), System.Globalization.NumberStyles.HexNumber),
            byte.Parse(Version.Revision.ToString(), System.Globalization.NumberStyles.HexNumber),
            0
        };
    }

    /// <summary>Twin of <see cref="AL006SendFirmwareChunkMessage"/>.</summary>
    internal class AL003MSendFirmwareChunkMessage(AccFirmwareStorageType type, ushort sequenceNumber, byte[] dataChunk) : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_SGFS;
        protected override ushort PayloadSize => (ushort)(dataChunk.Length + 11);

        protected override byte[] BuildPayload()
        {
            var payload = new List<byte> { (byte)type };
            payload.AddRange(BitConverter.GetBytes(sequenceNumber).Reverse());
            payload.Add((byte)Math.Ceiling((decimal)dataChunk.Length / 32));
            payload.AddRange(dataChunk);
            payload.Add(0);
            return payload.ToArray();
        }
    }

    /// <summary>Twin of <see cref="AL006ResetFirmwareMessage"/>.</summary>
    internal class AL003MResetFirmwareMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_SWRESET;
        protected override ushort PayloadSize => 1;
        protected override byte[] BuildPayload() => new byte[1];
    }

    /// <summary>Twin of <see cref="AL006SetLocateLevelMessage"/>: level + 50, at most 40.</summary>
    internal class AL003MSetLocateLevelMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public double Level { get; set; }
        protected override byte[] BuildPayload() => new byte[] { 0xF1, Math.Min((byte)(Level + 50), (byte)40), 0xFF, 0xFF, 0xFF, 0x00 };
    }

    /// <summary>Twin of <see cref="AL006SetLocateEnableMessage"/>.</summary>
    internal class AL003MSetLocateEnableMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public bool LocateEnabled { get; set; }
        protected override byte[] BuildPayload() => new byte[] { 0xF0, 0x00, LocateEnabled ? (byte)0x01 : (byte)0x00, 0, 0, 0 };
    }

    /// <summary>Twin of <see cref="AL006SetLocateTimeoutMessage"/>: seconds, low byte first.</summary>
    internal class AL003MSetLocateTimeoutMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public TimeSpan LocateTimeout { get; set; }

        protected override byte[] BuildPayload()
        {
            var seconds = (ushort)LocateTimeout.TotalSeconds;
            return new byte[] { 0xF2, (byte)(seconds % 256), (byte)(seconds / 256), 0xFF, 0xFF, 0x00 };
        }
    }

    /// <summary>Twin of <see cref="AL006SetPoeTypeMessage"/>.</summary>
    internal class AL003MSetPoeTypeMessage : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 0x6;
        public PoEType PoE { get; set; }

        protected override byte[] BuildPayload()
        {
            byte applyType = PoE == PoEType.Fixed ? (byte)0x01 : PoE == PoEType.Standard ? (byte)0x02 : PoE == PoEType.HighPower ? (byte)0x03 : (byte)0x00;
            return new byte[] { 0xA1, PoE != PoEType.Auto ? (byte)0x01 : (byte)0x00, applyType, 0xFF, 0x00 };
        }
    }

    /// <summary>Twin of <see cref="AL006FactoryResetMessage"/>: the 2048 parameter bytes of a checked speaker file.</summary>
    internal class AL003MFactoryResetMessage : ObsaniaConmonMessage
    {
        public AL003MFactoryResetMessage(byte[] factoryFile)
        {
            if (factoryFile.Length != 2059)
                throw new ArgumentException("Factory file must be 2059 bytes long", nameof(factoryFile));
            var sum = (byte)0;
            for (int i = 0; i < 2058; i++)
                sum += factoryFile[i];
            if (factoryFile[2058] != sum)
                throw new ArgumentException("Invalid checksum in factory file", nameof(factoryFile));
            FactoryFile = factoryFile.Skip(10).Take(2048).ToArray();
        }

        public byte[] FactoryFile { get; }
        protected override AccCommander Commander => AccCommander.ACC_CMDER_COMMON;
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_LINALD;
        protected override ushort PayloadSize => (ushort)(FactoryFile.Length + 1);
        protected override byte[] BuildPayload() => FactoryFile.Concat(new byte[] { 0 }).ToArray();
    }

    /// <summary>Twin of <see cref="AL006SwitchMaskingEQMessageCH1"/>.</summary>
    internal class AL003MSwitchMaskingEQMessage(bool enable) : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_GEQ;
        protected override ushort PayloadSize => 0x07;
        protected override byte[] BuildPayload() => new byte[] { 0x01, 0x01, 0x01, enable ? (byte)0x01 : (byte)0x00, 0xFF, 0xFF, 0x00 };
    }

    /// <summary>Twin of <see cref="AL006SetUsernameMessage"/>: 0x44, 0xFF, the name NUL-padded to 16 bytes, 0.</summary>
    internal class AL003MSetUsernameMessage(string username) : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_RENAME;
        protected override ushort PayloadSize => 0x13;

        protected override byte[] BuildPayload()
        {
            var name = System.Text.Encoding.ASCII.GetBytes(username);
            if (name.Length > 0x10)
                throw new InvalidOperationException("Username too long");
            var bytes = new List<byte> { 0x44, 0xFF };
            bytes.AddRange(name);
            bytes.AddRange(new byte[0x10 - name.Length + 1]);
            return bytes.ToArray();
        }
    }

    /// <summary>Twin of <see cref="AL006SetPasswordMessage"/>, with the same password hash.</summary>
    internal class AL003MSetPasswordMessage(string password) : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_RENAME;
        protected override ushort PayloadSize => 0x13;

        protected override byte[] BuildPayload()
        {
            var bytes = new List<byte> { 0x45, 0xFF };
            bytes.AddRange(GeneratePasswordBytes(password));
            bytes.Add(0x00);
            return bytes.ToArray();
        }

        internal static byte[] GeneratePasswordBytes(string password) => AL006SetPasswordMessage.GeneratePasswordBytes(password);
    }

    /// <summary>Twin of <see cref="AL006ReadUserParameterMessage"/>: asks for registers, gets (id high, id low, value) triples.</summary>
    internal class AL003MReadUserParameterMessage(params AccParameter[] indexes) : ObsaniaConmonMessage
    {
        public AccParameter[] PropertyIndexes { get; } = indexes;
        protected override AccHeader Header => AccHeader.ACC_HEADER_READ;
        protected override AccCommand Command => AccCommand.ACC_CMD_USER_PRESET;
        protected override ushort PayloadSize => (ushort)(PropertyIndexes.Length * 2 + 1 + 6);

        protected override byte[] BuildPayload()
        {
            var ret = new byte[PayloadSize];
            for (var i = 0; i < PropertyIndexes.Length; i++)
            {
                ret[2 * i] = (byte)((ushort)PropertyIndexes[i] >> 8);
                ret[2 * i + 1] = (byte)PropertyIndexes[i];
            }
            return ret;
        }

        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(string danteServicePath, string danteName, string vendor, AsyncSemaphore conmonLocker)
        {
            var payload = await SendConmonMessageAsync(danteServicePath, danteName, vendor, conmonLocker, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            var ret = new Dictionary<AccParameter, byte>();
            if (payload != null)
            {
                for (var i = 0; i < payload.Length / 3; i++)
                {
                    ret[(AccParameter)((payload[i * 3] << 8) + payload[i * 3 + 1])] = payload[i * 3 + 2];
                }
            }
            return ret;
        }
    }

    /// <summary>Twin of <see cref="AL006ReadSpecificParameterMessage"/>: reads total registers from start.</summary>
    internal class AL003MReadSpecifiyParameterMessage(AccParameter start, int total) : ObsaniaConmonMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_READ;
        protected override AccCommand Command => AccCommand.ReadSpecifyParameters;
        protected override ushort PayloadSize => 11;

        protected override byte[] BuildPayload()
        {
            var buf = new List<byte>();
            buf.AddRange(BitConverter.GetBytes((ushort)start).Reverse());
            buf.AddRange(BitConverter.GetBytes((ushort)total).Reverse());
            buf.Add(0);
            return buf.ToArray();
        }

        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(string danteServicePath, string danteName, string vendor, AsyncSemaphore conmonLocker)
        {
            var payload = await SendConmonMessageAsync(danteServicePath, danteName, vendor, conmonLocker, TimeSpan.FromMilliseconds(3000)).ConfigureAwait(false);
            if (payload != null && payload.Length > 11 && payload[10] == 0xED)
            {
                payload = payload.Skip(13).ToArray();
                var first = (payload[0] << 8) + payload[1];
                var length = (payload[2] << 8) + payload[3];
                var ret = new Dictionary<AccParameter, byte>();
                for (var i = 0; i < length; i++)
                {
                    ret[(AccParameter)(ushort)(first + i)] = payload[4 + i];
                }
                return ret;
            }
            throw new Exception("invalid length for specify parameters response packet");
        }
    }
}
