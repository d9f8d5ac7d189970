/*
 * Status-only reply for any object and message ID, built by hand or as the fallback for flagged
 * IDs that have no dedicated class.
 */
namespace Evvofen.Garrinor.Messages
{
    public sealed class GenericResponse : ResponseBase
    {
        public GenericResponse(ushort objectID, ushort messageID, ushort messageNum) : this(objectID, messageID, messageNum, 0) { }
        /// <summary>
        /// An acknowledgement maps to status 0 and a negative to status 1; the three-argument form
        /// also gives 0.
        /// </summary>
        public GenericResponse(ushort objectID, ushort messageID, ushort messageNum, bool ack) : this(objectID, messageID, messageNum, (byte) (ack ? 0 : 1)) { }
        public GenericResponse(ushort objectID, ushort messageID, ushort messageNum, byte statusCode)
        {
            ObjectID = objectID;
            this.messageID = messageID;
            this.MessageNum = messageNum;
            StatusCode = statusCode;
        }

        public override ushort MessageID { get { return (ushort) (messageID | ResponseFlag); } }
        readonly ushort messageID;

        public override ushort ObjectID { get; }
    }
}
