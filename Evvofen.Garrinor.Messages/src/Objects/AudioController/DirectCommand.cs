/*
 * Wraps a caller-supplied byte payload for object 0x1100 in a request (message 0x02) and a
 * response (message 0x8002). The request writes a behavior byte, a two-byte length in
 * BitConverter's machine byte order, then the data. Reading takes byte 0 as the behavior and
 * everything from byte 3 on as data, without consulting the length field. The response follows the
 * same pattern, with the bytes from ResponseBase placed first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Direct command for the ASC type Audio Controller (ASCA-32)
    /// </summary>
    public sealed class DirectCommand : GarrinorMessageBase<DirectCommandResponse>
    {
        /// <summary>
        /// Data to send to the EVVOFEN device
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Method of response
        /// </summary>
        public ResponseBehavior ResponseType { get; set; }

        /// <summary>
        /// Data must be set first, because a null Data throws on Data.Length.
        /// </summary>
        public override byte[] GetFields()
        {
            var results = new List<byte>() {(byte) ResponseType};
            // The cast wraps the length for payloads over 65535 bytes.
            results.AddRange(BitConverter.GetBytes((UInt16) Data.Length));
            results.AddRange(Data);

            return results.ToArray();
        }

        /// <summary>
        /// The data starts at byte 3, after the 3-byte header written by GetFields.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            // Input of 0 or 1 bytes leaves both properties unchanged; exactly 2 bytes gives an
            // empty Data. Example: {1, 3, 0, 0x0A, 0x0B, 0x0C} gives ReturnResponse with Data
            // {0x0A, 0x0B, 0x0C}.
            if (fields.Length >= 2)
            {
                ResponseType = (ResponseBehavior) fields[0];
                Data = fields.Skip(3).ToArray();
            }
        }

        public override ushort ObjectID
        {
            get { return 0x1100; } // 4352
        }

        public override ushort MessageID
        {
            get { return 0x02; }
        }

        /// <summary>
        /// The numeric value is written as byte 0 of the request.
        /// </summary>
        public enum ResponseBehavior : byte
        {
            NoResponse = 0x00,
            ReturnResponse = 0x01,
            AcknowldgeOnly = 0x2
        }
    }

    public sealed class DirectCommandResponse :ResponseBase
    {
        public byte[] Data { get; set; }

        public override byte[] GetFields()
        {
            var results = new List<byte>();
            results.AddRange(base.GetFields());
            results.AddRange(BitConverter.GetBytes((UInt16)Data.Length));
            results.AddRange(Data);

            return results.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >= 2)
            {
                // The first three bytes are skipped whatever ResponseBase consumed, so the payload
                // is assumed to start at byte 3.
                Data = fields.Skip(3).ToArray();
            }
        }

        public override ushort ObjectID
        {
            get { return 0x1100; } // 4352
        }

        public override ushort MessageID
        {
            get { return 0x8002; }
        }
    }
}
