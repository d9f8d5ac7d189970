/*
 * Builds the write command that turns locate on or off, as a six-byte payload led by 0xF0 with
 * LocateEnabled sent as 1 or 0 in the third byte.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetLocateEnableMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public bool LocateEnabled { get; set; }
        protected override byte[] BuildPayload() => new byte[] { 0xF0, 0x00, LocateEnabled ? (byte)0x01 : (byte)0x00, 0, 0, 0 };
    }
}
