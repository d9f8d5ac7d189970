/*
 * Sends a write whose second byte packs the enable flag into bit 7 and PoePower into bits 0–6.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{

    internal class AL006SetPoePowerMatchGainMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;

        protected override ushort PayloadSize => 3;
        public bool PoePowerMatchGainEnabled { get; set; }
        public int PoePower { get; set; }
        protected override byte[] BuildPayload()
        {
            // The power is masked to 0–127, so 130 becomes 2. Enabled with power 20 gives 0x80 |
            // 20 = 148.
            return new byte[] { 4, (byte)(((PoePowerMatchGainEnabled ? 1 : 0) << 7) | (PoePower & 127)) };
        }
    }
}
