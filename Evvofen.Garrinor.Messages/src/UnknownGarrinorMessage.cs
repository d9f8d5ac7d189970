/*
 * Holds any message the interpreter has no class for, keeping its IDs, number and raw fields; the
 * internal constructor limits creation to this assembly.
 */
namespace Evvofen.Garrinor.Messages
{
    public sealed class UnknownGarrinorMessage : GarrinorMessageBase<NoResponse>
    {
        internal UnknownGarrinorMessage(ushort objectID, ushort messageID, ushort messageNum, byte[] fields)
        {
            ObjectID = objectID;
            MessageID = messageID;
            MessageNum = messageNum;
            allFields = fields;
        }

        public override ushort MessageID { get; }

        public override ushort ObjectID { get; }
        byte[] allFields;

        public override void SetFields(byte[] fields)
        {
            allFields = fields;
        }

        public override byte[] GetFields()
        {
            // A null payload is sent as an empty array.
            return allFields ?? new byte[0];
        }
    }
}
