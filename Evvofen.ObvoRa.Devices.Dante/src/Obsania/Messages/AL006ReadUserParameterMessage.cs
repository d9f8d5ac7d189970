/*
 * Reads chosen parameters by listing their indexes in the request and parsing a reply of
 * three-byte records. GetPropertiesAsync sends the request to the owner with a five-second timeout
 * and hands the raw reply to ReadRecords.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{

    internal class AL006ReadUserParameterMessage : ObsaniaUDPMessage
    {
        internal AL006ReadUserParameterMessage(params AccParameter[] indexes)
        {
            PropertyIndexes = indexes;
        }
        public AccParameter[] PropertyIndexes { get; }
        protected override AccHeader Header => AccHeader.ACC_HEADER_READ;

        protected override AccCommand Command => AccCommand.ACC_CMD_USER_PRESET;
        /// <summary>
        /// Two bytes per index plus seven more. BuildPayload allocates exactly this many, so the
        /// bytes after the indexes stay zero: three indexes give 13 bytes, of which six are used.
        /// </summary>
        protected override ushort PayloadSize => (ushort)(PropertyIndexes.Length * 2 + 1 + 6);

        protected override byte[] BuildPayload()
        {
            var ret = new byte[PayloadSize];
            for (var i = 0; i < PropertyIndexes.Length; i++)
            {
                var indexBytes = BitConverter.GetBytes((ushort)PropertyIndexes[i]);
                // indexBytes[1] is the high byte on a little-endian host, so index 0x0203 is
                // written as 02 03.
                ret[2 * i] = indexBytes[1];
                ret[2 * i + 1] = indexBytes[0];
            }
            return ret;
        }

        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(ObsaniaAmpU Owner)
        {
            var payload = await SendUDPMessageWithoutReturnIPAsync(Owner, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            return ReadRecords(payload);
        }

        /// <summary>
        /// Reads a reply to this request (the AL003M twin gets the same reply over conmon).
        /// </summary>
        internal static Dictionary<AccParameter, byte> ReadRecords(byte[] payload)
        {
            var ret = new Dictionary<AccParameter, byte>();
            if (payload != null)
            {
                // Each record is index high byte, index low byte, then value, so 00 05 7F sets
                // parameter 5 to 127. A trailing remainder shorter than three bytes is ignored,
                // and a repeated index keeps its last value.
                for (var i = 0; i < payload.Length / 3; i++)
                {
                    var indexBytes = new byte[2] { payload[i * 3 + 1], payload[i * 3] };
                    ret[(AccParameter)BitConverter.ToUInt16(indexBytes,
                                                              0)
                    ] = payload[i * 3 + 2];
                }
            }
            return ret;
        }
    }
}
