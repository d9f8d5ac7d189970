/*
 * Wraps one slice of a cargo transfer as a write command sent with the ACC_AMP_RM12 and
 * ACC_CMDER_AMOR values. The constructor stores the slice and where it sits in the whole transfer.
 * BuildPayload lays these out as bytes, and PayloadSize reports the matching length.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006CargoMessage : ObsaniaUDPMessage
    {
        public AL006CargoMessage(byte cargoId, ushort totalSize, ushort startIndex, byte[] cargoBytes)
        {
            TotalSize = totalSize;
            StartIndex = startIndex;
            CargoBytes = cargoBytes;
            CargoId = cargoId;
        }

        protected override AccCommand Command => AccCommand.ACC_CMD_CARGO;

        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccAmplifier Amplifier => AccAmplifier.ACC_AMP_RM12;

        protected override AccCommander Commander => AccCommander.ACC_CMDER_AMOR;

        public ushort StartIndex { get; }
        public byte[] CargoBytes { get; }
        public byte CargoId { get; }
        public ushort TotalSize { get; }

        /// <summary>
        /// Six leading bytes plus the trailing zero give the +7, so a 100-byte slice reports 107.
        /// </summary>
        protected override ushort PayloadSize => (ushort)(CargoBytes.Length + 7);

        protected override byte[] BuildPayload()
        {
            // Both 16-bit fields go high byte first: TotalSize 300 becomes 0x01 then 0x2C.
            List<byte> payload = new List<byte>
            {
                CargoId,
                0,                      // reserved
                (byte)(TotalSize / 256),
                (byte)(TotalSize % 256),
                (byte)(StartIndex / 256),
                (byte)(StartIndex % 256),
            };

            payload.AddRange(CargoBytes);
            // A single zero byte always closes the payload after the cargo bytes.
            payload.Add(0);

            return payload.ToArray();
        }
    }
}
