/*
 * Builds a write message that carries one slice of a larger byte block through the
 * ObsaniaConmonMessage base, with fixed command, header, amplifier and commander values. The
 * payload is a six-byte prefix, then the slice, then a trailing zero.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System.Diagnostics.CodeAnalysis;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{

    internal class AL003MCargoMessage : ObsaniaConmonMessage          
    {
        public AL003MCargoMessage(byte cargoId, ushort totalSize, ushort startIndex, byte[] cargoBytes)
        {
            TotalSize = totalSize;
            StartIndex = startIndex;
            CargoBytes = cargoBytes;
            CargoId = cargoId;
        }
        protected override AccCommand @Command => AccCommand.ACC_CMD_CARGO;

        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;
        protected override AccAmplifier Amplifier => AccAmplifier.ACC_AMP_RM12;
        protected override AccCommander @Commander => AccCommander.ACC_CMDER_AMOR;

        public ushort StartIndex { get; }
        public byte[] CargoBytes { get; }
        public byte CargoId { get; }
        public ushort TotalSize { get; }

        /// <summary>
        /// Six prefix bytes plus one trailing zero, so this equals the length BuildPayload returns.
        /// </summary>
        protected override ushort PayloadSize => (ushort)(CargoBytes.Length + 7);

        protected override byte[] BuildPayload()
        {
            var data = new List<byte>
            {
                CargoId,
                0,
                (byte)(TotalSize / 256),
                (byte)(TotalSize % 256),
                (byte)(StartIndex / 256),
                (byte)(StartIndex % 256)
            };
            data.AddRange(CargoBytes);
            data.Add(0);
            return data.ToArray();
        }
    }
}
