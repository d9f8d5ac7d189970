/*
 * Common base for protocol messages. Subclasses supply the object ID, the message ID and the field
 * encoding, and this class sends, frames and answers messages through the GarriNorServiceTalker
 * singleton. Send returns the reply interpreted as TResponse. Respond sends this message's ID with
 * the response flag and this message's MessageNum.
 */
using System;
using System.Linq;

namespace Evvofen.Garrinor.Messages
{
    public abstract class GarrinorMessageBase<TResponse> : IGarrinorMessage<TResponse>
        where TResponse : class, IGarrinorMessage
    {
        public abstract ushort ObjectID { get; }

        public abstract ushort MessageID { get; }

        public ushort MessageNum { get; set; }

        public abstract void SetFields(byte[] fields);

        public abstract byte[] GetFields();

        public int SendAsync(string ip)
        {
            return GarriNorServiceTalker.Instance.SendMessage(ip, ObjectID, MessageID, GetFields());
        }

        public TResponse Send(string ip, object synchContext)
        {
            return Send(ip, synchContext, null, null);
        }

        public TResponse Send(string ip, object synchContext, TimeSpan? timeout, int? retries)
        {
            var fields = GetFields().ToArray();
            // Null timeout and retries are passed on as they are to SendMessageWithRetries.
            var response = GarriNorServiceTalker.Instance.SendMessageWithRetries(ip, ObjectID, MessageID, fields,
                                                                               synchContext, timeout, retries);
            var r = response?.InterpretResponse() as TResponse;
            // A null response yields null, while a reply that interprets to a type other than
            // TResponse throws.
            if (response != null && r == null)
            {
                throw new Exception("Message was not interpreted correctly");
            }
            return r;
        }

        IGarrinorMessage IGarrinorMessage.Send(string ip, object synchContext, TimeSpan timeout, int retries)
        {
            // Unlike the typed Send, this does no type check and returns whatever
            // InterpretResponse builds.
            var response = GarriNorServiceTalker.Instance.SendMessageWithRetries(ip, ObjectID, MessageID, GetFields(),
                                                                               synchContext, timeout, retries);
            return response?.InterpretResponse();
        }

        public byte[] WholeMessageBuffer()
        {
            return GarriNorServiceTalker.BuildMessageBuffer(ObjectID, MessageID, MessageNum, GetFields());
        }

        public ushort Respond(string ip, byte[] responseFields)
        {
            // The response flag sets the top bit, so MessageID 0x0007 is answered as 0x8007, with
            // the same MessageNum as this message.
            GarriNorServiceTalker.Instance.SendMessageWithMessageNumber(ip, ObjectID, (ushort)(MessageID | ResponseBase.ResponseFlag), MessageNum, responseFields);
            return MessageNum;
        }

        public ushort Respond(string ip, TResponse msg)
        {
            return Respond(ip, msg.GetFields());
        }
    }
}
