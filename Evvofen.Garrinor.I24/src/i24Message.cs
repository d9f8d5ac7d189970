/*
 * Holds one I24 message: its header fields plus a list of typed parameters. A message is built
 * either from a received buffer, whose header the constructor parses and whose parameters an
 * interpreter fills later, or directly from header values. Message and GarriNorFields turn it back
 * into bytes and differ only in how much header they include.
 */
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.Garrinor.I24
{
    public class i24Message
    {
        public aesMESSAGE_ID MessageID { get; set; }
        public aesMETHOD_ID MethodID { get; set; }
        public aesOBJECT_ADDR Destination { get; set; }
        public aesOBJECT_ADDR Reply { get; set; }
        public i24TransportStatus TransportStatus { get; set; }
        public i24MessageStatus MessageStatus { get; set; }

        private List<I24DataType> _Parameters;

        public List<I24DataType> Parameters
        {
            // Never returns null: a missing list is created on first read, including after null
            // was assigned.
            get { return _Parameters ?? (_Parameters = new List<I24DataType>()); }
            set { _Parameters = value; }
        }

        public byte[] Message
        {
            // Layout: 'I','E','D', a fixed UWORD, the method ID, the message ID, the transport and
            // message status bytes, the destination, the reply, then each parameter's bytes in
            // list order. buildMessage copies the first 23 bytes of this as the header. All four
            // header objects must be set, or reading this throws NullReferenceException.
            get
            {
                List<byte> ret = new List<byte>();
                ret.AddRange(new byte[] { (byte)'I', (byte)'E', (byte)'D' });

                ret.AddRange(new UWORD(65280).Data);
                ret.AddRange(MethodID.Data);
                ret.AddRange(MessageID.Data);

                ret.Add((byte)TransportStatus);
                ret.Add((byte)MessageStatus);

                ret.AddRange(Destination.Data);
                ret.AddRange(Reply.Data);

                foreach (var I24Value in Parameters)
                {
                    ret.AddRange(I24Value.Data);
                }
                return ret.ToArray();
            }
        }

        public byte[] GarriNorFields
        {
            // Same bytes as Message from the status bytes on, leaving out the prefix, the fixed
            // word and both IDs.
            get
            {
                List<byte> ret = new List<byte>
                {
                    (byte)TransportStatus,
                    (byte)MessageStatus
                };
                ret.AddRange(Destination.Data);
                ret.AddRange(Reply.Data);

                foreach (var I24Value in Parameters)
                {
                    ret.AddRange(I24Value.Data);
                }
                return ret.ToArray();
            }
        }

        public i24Message(byte[] msgBuffer)
        {
            // 23 bytes is the header size. Any parameters start at that offset and are decoded
            // separately.
            if (msgBuffer.Length < 23)
            {
                throw new System.Exception("I24 Message Buffer too small.");
            }
            // BUILD MESSAGE DATA
            MethodID = new aesMETHOD_ID(msgBuffer, 5);
            MessageID = new aesMESSAGE_ID(msgBuffer, 7);
            TransportStatus = (i24TransportStatus)msgBuffer[9];
            MessageStatus = (i24MessageStatus)msgBuffer[10];
            Destination = new aesOBJECT_ADDR(msgBuffer, 11);
            Reply = new aesOBJECT_ADDR(msgBuffer, 17);
            Parameters.Clear();
        }

        public i24Message(aesMETHOD_ID method, aesMESSAGE_ID msgID, i24TransportStatus transportStat, i24MessageStatus messageStat, aesOBJECT_ADDR dest, aesOBJECT_ADDR reply)
        {
            // Stores the given header objects as they are, without checks; parameters start empty.
            MethodID = method;
            MessageID = msgID;
            TransportStatus = transportStat;
            MessageStatus = messageStat;
            Destination = dest;
            Reply = reply;
        }
    }
}
