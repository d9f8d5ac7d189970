/*
 * Builds a firmware-storage control command whose header is chosen by the caller, while the
 * storage type and function fill the payload. Only the header changes the size that PayloadSize
 * reports.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006ControlFirmwareStorageMessage : ObsaniaUDPMessage
    {
        internal AL006ControlFirmwareStorageMessage(AccHeader header, AccFirmwareStorageType type, AccFirmwareStorageFunction function)
        {
            Header = header;
            StorageType = type;
            Function = function;
        }

        protected override AccHeader Header { get; }
        protected override AccCommand Command => AccCommand.ACC_CMD_CFS;

        internal AccFirmwareStorageType StorageType { get; }
        internal AccFirmwareStorageFunction Function { get; }

        /// <summary>
        /// The size depends only on the header: 7 for echo or write, 9 for read, and 0 for
        /// acknowledge or any other header value.
        /// </summary>
        protected override ushort PayloadSize => Header switch
        {
            AccHeader.ACC_HEADER_ECHO => 7,
            AccHeader.ACC_HEADER_WRITE => 7,
            AccHeader.ACC_HEADER_READ => 9,
            AccHeader.ACC_HEADER_ACK => 0,
            _ => 0,
        };

        /// <summary>
        /// The three bytes are the same whichever header was given.
        /// </summary>
        protected override byte[] BuildPayload()
        {
            // payload is: [StorageType][Function][reserved=0]
            return new byte[] { (byte)StorageType, (byte)Function, 0 };
        }
    }
}
