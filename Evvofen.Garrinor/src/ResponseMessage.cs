/*
 * Carries one decoded message as readonly fields: object ID, message ID, message number and field
 * bytes, as built by ToEVVOFENMessage from a pipe frame. WholeMessageBuffer turns it back into
 * message bytes without the pipe header or the IP.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Evvofen.Garrinor
{
    public class ResponseMessage
    {
        public readonly ushort ObjectID;
        public readonly ushort MessageID;
        /// <summary>
        /// The talker pairs this number with the sender's address to find the item waiting for the
        /// reply.
        /// </summary>
        public readonly ushort MessageNum;
        public readonly byte[] Fields;

        public ResponseMessage( ushort objectID, ushort messageID, ushort messageNum, byte[] fields )
        {
            this.ObjectID = objectID;
            this.MessageID = messageID;
            this.Fields = fields;
            this.MessageNum = messageNum;
        }

        /// <summary>
        /// This writes the 3 marker bytes, followed by three little-endian ushorts and then the
        /// fields, the same layout as BuildMessageBuffer.
        /// </summary>
        public byte[] WholeMessageBuffer()
        {
            List<byte> outgoingBytes = new List<byte>();
            outgoingBytes.AddRange(Encoding.ASCII.GetBytes("EVVOFEN".Substring(0, 3)));
            outgoingBytes.AddRange(BitConverter.GetBytes(this.ObjectID));
            outgoingBytes.AddRange(BitConverter.GetBytes(this.MessageID));
            outgoingBytes.AddRange(BitConverter.GetBytes(this.MessageNum));
            // AddRange throws on a null Fields; messages decoded from the pipe carry an array,
            // which may be empty.
            outgoingBytes.AddRange(this.Fields);
            return outgoingBytes.ToArray();
        }
    }
}
