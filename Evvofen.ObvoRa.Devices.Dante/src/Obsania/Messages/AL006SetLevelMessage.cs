/*
 * Base for output-level write commands. A subclass supplies LevelType and may replace the
 * level-to-device mapping. BuildPayload converts Level, sets the mute flag and packs the result
 * into a fixed seven-byte layout.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Text;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal abstract class AL006SetLevelMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_OUTVOL;

        /// <summary>
        /// Sent as the second payload byte to pick which output the level applies to.
        /// </summary>
        protected abstract int LevelType { get; }

        protected override ushort PayloadSize => 7;

        protected AL006SetLevelMessage(int level, bool muteState)
        {
            Level = level;
            MuteState = muteState;
        }

        public virtual int Level { get; }
        public bool MuteState { get; }

        protected virtual int MinLevel => -50;
        protected virtual int MaxLevel => 0;

        /// <summary>
        /// The default mapping scales by ten and shifts by 500: -50 gives 0, -20 gives 300 and 0
        /// gives 500.
        /// </summary>
        protected virtual ushort LevelToDeviceLevel(int level)
        {
            return (ushort)((level * 10) + 500);
        }

        protected override byte[] BuildPayload()
        {
            var deviceLevel = LevelToDeviceLevel(Level);

            // These bytes come back in host order, so on a little-endian host bytes[0] is the low
            // byte.
            var bytes = BitConverter.GetBytes(deviceLevel);

            // Mute sets the top bit of the high byte: 300 (0x012C) is sent with 0x81 in place of
            // 0x01.
            if (MuteState)
                bytes[1] |= 0x80;

            // The seven bytes match PayloadSize, with 0xFF filling the slot after each level byte.
            return new byte[]
            {
                0x01,
                (byte)LevelType,
                bytes[0],
                0xFF,
                bytes[1],
                0xFF,
                0x00,
            };
        }
    }
}
