/*
 * Sends a six-byte write whose third byte carries Brightness; every other byte is fixed.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetLEDBrightnessMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;

        protected override ushort PayloadSize => 6;

        public int Brightness { get; set; }

        protected override byte[] BuildPayload()
        {
            // The cast keeps only the low eight bits, so a brightness of 300 is sent as 44.
            return [0xd0, 1, (byte)Brightness, 0xff, 0xff, 0x00];
        }
    }
}
