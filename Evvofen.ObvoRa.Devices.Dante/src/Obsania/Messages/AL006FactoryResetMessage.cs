/*
 * Builds a 2048-byte parameter block from one of two sources and sends it as a write. The first
 * source is a 2059-byte file whose last byte must be a checksum. The second is a map holding
 * exactly 2048 values. BuildPayload copies those 2048 bytes and appends one zero byte.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006FactoryResetMessage : ObsaniaUDPMessage
    {
        public byte[] FactoryFile { get; }
        public AL006FactoryResetMessage(byte[] factoryFile)
        {
            if (factoryFile.Length != 2059)
                throw new ArgumentException("Factory file must be 2059 bytes long", nameof(factoryFile));

            // sum is a byte, so each addition wraps modulo 256; for example 200 + 100 leaves 44.
            var sum = (byte)0;
            for (int i = 0; i < 2058; i++)
                sum += factoryFile[i];
            if (factoryFile[2058] != sum)
                throw new ArgumentException("Invalid checksum in factory file", nameof(factoryFile));
            // Skips the first ten bytes and keeps the next 2048, so the checksum at index 2058 is
            // dropped.
            FactoryFile = factoryFile.Skip(10).Take(2048).ToArray();
        }

        public AL006FactoryResetMessage(Dictionary<AccParameter, byte> parameterMap)
        {
            if (parameterMap.Count != 2048)
                throw new ArgumentException("Dictionary must contain exactly 2048 values", nameof(parameterMap));

            // Only values are kept, placed by ascending numeric key, so a value's position comes
            // from its key's rank, not from the key itself.
            FactoryFile = parameterMap
                .OrderBy(kv => (ushort)kv.Key)
                .Select(kv => kv.Value)
                .ToArray();
        }

        protected override AccCommander Commander => AccCommander.ACC_CMDER_COMMON;

        protected override AccHeader Header => AccHeader.ACC_HEADER_WRITE;

        protected override AccCommand Command => AccCommand.ACC_CMD_LINALD;

        protected override ushort PayloadSize => (ushort)(FactoryFile!.Length + 1);

        protected override byte[] BuildPayload()
        {
            var val = new byte[2049];
            Buffer.BlockCopy(FactoryFile!, 0, val, 0, 2048);
            val[2048] = 0;
            return val;
        }
    }
}
