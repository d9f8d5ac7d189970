/*
 * Sends the software-reset write command with a payload of one zero byte, matching the declared
 * size of one.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    /// <summary>
    /// Reset firmware (reset amplifier).
    /// </summary>
    internal class AL006ResetFirmwareMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccCommand Command => AccCommand.ACC_CMD_SWRESET;

        protected override ushort PayloadSize => 1;

        protected override byte[] BuildPayload()
        {
            return new byte[1];
        }
    }
}
