/*
 * Sends the firmware-storage command with a header chosen by the caller. The declared payload size
 * depends on that header, while the built payload is always one zero byte.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    /// <summary>
    /// SG-FS
    /// </summary>
    internal class AL006SetGetFirmwareStorageMessage : ObsaniaUDPMessage
    {
        protected override AccHeader Header { get; }
        public AL006SetGetFirmwareStorageMessage(AccHeader header)
        {
            Header = header;
        }
        protected override AccCommand Command => AccCommand.ACC_CMD_SGFS;

        /// <summary>
        /// An echo header declares 3 bytes and a write declares 261. An ack, or any other header,
        /// declares 0.
        /// </summary>
        protected override ushort PayloadSize
            => Header switch
            {
                AccHeader.ACC_HEADER_ECHO => 3,
                AccHeader.ACC_HEADER_WRITE => 261,
                AccHeader.ACC_HEADER_ACK => 0,
                _ => 0,
            };

        protected override byte[] BuildPayload()
        {
            return new byte[1];
        }
    }
}
