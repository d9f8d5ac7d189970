/*
 * Carries one numbered chunk of firmware data for a storage type, using the firmware-storage
 * message base with the write header fixed. BuildPayload places the type, the sequence number, a
 * block count and the data in that order.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SendFirmwareChunkMessage : AL006SetGetFirmwareStorageMessage
    {
        internal AL006SendFirmwareChunkMessage(AccFirmwareStorageType type, ushort sequenceNumber, byte[] dataChunk) : base(AccHeader.ACC_HEADER_WRITE)
        {
            StorageType = type;
            SequenceNumber = sequenceNumber;
            DataChunk = dataChunk;
        }

        internal AccFirmwareStorageType StorageType { get; }
        public ushort SequenceNumber { get; }
        public byte[] DataChunk { get; }

        protected override ushort PayloadSize
        {
            get
            {
                return (ushort)(DataChunk.Length + 11);
            }
        }

        protected override byte[] BuildPayload()
        {
            List<byte> payload = new List<byte>();

            payload.Add((byte)StorageType);
            // BitConverter uses the host byte order, so reversing it on a little-endian host sends
            // the sequence number high byte first: 258 becomes 0x01, 0x02.
            payload.AddRange(BitConverter.GetBytes(SequenceNumber).Reverse());
            // This counts 32-byte blocks, rounded up: a 100-byte chunk gives ceil(3.125) = 4.
            payload.Add((byte)Math.Ceiling((decimal)DataChunk.Length / 32));
            payload.AddRange(DataChunk);
            // A single zero byte always follows the data.
            payload.Add(0);

            return payload.ToArray();
        }
    }
}
