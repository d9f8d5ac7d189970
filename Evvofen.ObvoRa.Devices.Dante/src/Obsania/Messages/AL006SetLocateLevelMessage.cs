/*
 * Builds the write command that sets the locate level, as a six-byte payload led by 0xF1 and
 * carrying the converted level in its second byte.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetLocateLevelMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public double Level { get; set; }
        protected override byte[] BuildPayload()
        {
            // Level is shifted up by 50 and cast to a byte. The result is capped at 40: -20 gives
            // 30, while -5 gives 45 and is sent as 40.
            byte level = (byte)(Level + 50);
            if (level > 40)
                level = 40;
            return new byte[] { 0xF1, level, 0xFF, 0xFF, 0xFF, 0x00 };
        }

    }
}
