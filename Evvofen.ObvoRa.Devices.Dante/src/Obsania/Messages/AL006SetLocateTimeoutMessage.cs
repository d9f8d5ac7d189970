/*
 * Builds the write command that sets the locate timeout, as a six-byte payload led by 0xF2 that
 * carries a whole number of seconds.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetLocateTimeoutMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccCommand Command => AccCommand.ACC_CMD_CHKSS;
        protected override ushort PayloadSize => 6;
        public TimeSpan LocateTimeout { get; set; }
        public bool LocateEnabled { get; set; }
        protected override byte[] BuildPayload()
        {
            // Fractional seconds are dropped. The value goes low byte first: 300 seconds is sent
            // as 0x2C then 0x01.
            ushort seconds = (ushort)LocateTimeout.TotalSeconds;
            byte high = (byte)(seconds / 256);
            byte low = (byte)(seconds % 256);
            return new byte[] { 0xF2, low, high, 0xFF, 0xFF, 0x00 };
        }
    }
}
