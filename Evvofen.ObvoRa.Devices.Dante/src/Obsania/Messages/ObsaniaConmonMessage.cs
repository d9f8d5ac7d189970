/*
 * Builds framed byte messages for the amplifier and sends them through the Dante conmon service,
 * one at a time under a shared AsyncSemaphore. Subclasses supply the header, command, payload size
 * and payload. GetMessage assembles a 7-byte header, the payload and an optional trailing checksum
 * into MessageBytes. In the fire-and-forget path, messages with a payload size of 100 or more are
 * split into AL003MCargoMessage chunks that share one cargo id from a static counter.
 * SendConmonMessageAsync waits for a reply and returns the payload part of it.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    public abstract class ObsaniaConmonMessage
    {
        /// <summary>
        /// The counter is shared by all messages in the process and starts at a random value from 0
        /// to 255.
        /// </summary>
        private static byte s_cargoId = (byte)(new Random().Next() % 256);

        protected const int HeaderSize = 7;
        protected const AccCustomer Customer = AccCustomer.ACC_CUST_OBSANIA;
        protected abstract AccHeader Header { get; }
        protected abstract AccCommand Command { get; }
        protected virtual AccAmplifier Amplifier => AccAmplifier.ACC_AMP_AL003M;
        protected byte[] MessageBytes { get; private set; }
        protected abstract byte[] BuildPayload();
        protected abstract ushort PayloadSize { get; }
        protected virtual AccCommander Commander => AccCommander.ACC_CMDER_AMOR;

        private IEnumerable<byte> GetHeader()
        {
            yield return 0x55;
            yield return (byte)Header;
            yield return (byte)Commander;
            yield return (byte)Amplifier;
            yield return (byte)Command;
            // BitConverter uses the host's byte order; on a little-endian host index 1 is the high
            // byte, so a payload size of 300 (0x012C) is written as 0x01, 0x2C.
            var length = BitConverter.GetBytes(PayloadSize);
            yield return length[1];
            yield return length[0];
        }

        private byte[] GetMessage()
        {
            // When HasChecksum is true, the checksum overwrites the last byte of this buffer, so
            // PayloadSize must include it. BuildPayload must return at most PayloadSize bytes, or
            // CopyTo throws.
            MessageBytes = new byte[HeaderSize + PayloadSize];
            GetHeader().ToArray().CopyTo(MessageBytes, 0);
            BuildPayload().CopyTo(MessageBytes, HeaderSize);
            if (HasChecksum)
            {
                AddChecksum();
            }
            return MessageBytes;
        }

        public virtual async Task SendAndForgetConmonMessageAsync(string danteServicePath, string danteNameTarget, string vendorName, AsyncSemaphore conmonLocker)
        {
            var payload = GetMessage();
            // Cargo messages are excluded, so the chunks themselves are sent directly and are not
            // split again.
            if (PayloadSize >= 100 && this is not AL003MCargoMessage)
            {
                var id = GetNextCargoId();
                const ushort maxPayloadSize = 393; // Leave room for checksum
                // For example, a 900-byte message goes out as chunks at offsets 0, 393 and 786,
                // holding 393, 393 and 114 bytes; each chunk carries the total length and its own
                // offset.
                for (ushort i = 0; i < payload.Length; i += maxPayloadSize)
                {
                    var chunk = payload.Skip(i).Take(maxPayloadSize).ToArray();
                    var cargoMessage = new AL003MCargoMessage(id, (ushort)payload.Length, i, chunk);
                    await cargoMessage.SendAndForgetConmonMessageAsync(danteServicePath, danteNameTarget, vendorName, conmonLocker);
                }
                return;
            }

            // The wait for the service's response happens while the semaphore is held, so callers
            // sharing a locker never overlap their exchanges.
            using (await conmonLocker.EnterAsync().ConfigureAwait(false))
            {
                await DanteServiceCommunicator.GetConMonMessageResponseAsync(danteServicePath, danteNameTarget, null, payload, vendorName, TimeSpan.FromSeconds(10)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Advances the shared counter with byte wraparound, skips 0, and returns the advanced
        /// value; when the counter is at 255 this returns 1.
        /// </summary>
        private static byte GetNextCargoId()
        {
            var id = s_cargoId;
            s_cargoId = unchecked((byte)(s_cargoId + 1));
            s_cargoId = (byte)(s_cargoId % 256);
            if(s_cargoId == 0)
            {
                s_cargoId = 1; // Reserve 0 for non cargo related messages. Wrap back to 1
            }
            return s_cargoId;
        }

        public virtual async Task<byte[]> SendConmonMessageAsync(string danteServicePath, string danteNameTarget, string vendorName, AsyncSemaphore conmonLocker, TimeSpan? timeout = null)
        {
            var payload = GetMessage();
            using (await conmonLocker.EnterAsync().ConfigureAwait(false))
            {
                try
                {
                    var response = await DanteServiceCommunicator.GetConMonMessageResponseAsync(danteServicePath, danteNameTarget, 41084, payload, vendorName, timeout ?? TimeSpan.FromSeconds(10)).ConfigureAwait(false);
                    // A reply longer than 6 bytes carries a big-endian payload length in bytes 5
                    // and 6; for example, 0x00, 0x04 returns the 4 bytes after the 7-byte header.
                    if (response?.Data.Length > 6)
                    {
                        var length = response.Data[5] << 8;
                        length += response.Data[6];
                        return response.Data.Skip(HeaderSize).Take(length).ToArray();
                    }
                    else if (response?.Data.Length > 1)
                    {
                        // A shorter reply with the ACK header yields an empty array, since it has
                        // no bytes past the header; every other reply falls through to null.
                        if (response.Data[1] == (byte)AccHeader.ACC_HEADER_ACK)
                        {
                            return response.Data.Skip(HeaderSize).ToArray();
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and rethrown; the using block still releases the
                    // semaphore.
                    Logger.Exception(e);
                    throw;
                }
                return null;
            }
        }

        private void AddChecksum()
        {
            var message = MessageBytes ?? Array.Empty<byte>();
            byte checksum = 0;
            // Sums every byte except the last, wrapping modulo 256, and stores the sum in the last
            // byte; for example, the bytes 0x55, 0xF0, 0x20 sum to 0x165, which leaves 0x65.
            for (var i = 0; i < message.Length - 1; i++)
            {
                checksum += message[i];
            }
            message[message.Length - 1] = checksum;
        }

        protected virtual bool HasChecksum { get; } = true;
    }
}
