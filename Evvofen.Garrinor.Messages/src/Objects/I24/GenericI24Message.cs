/*
 * Passthrough message for object 0xFF00 whose message ID is given at construction and whose
 * payload is kept as raw bytes.
 */
namespace Evvofen.Garrinor.Messages.Objects.I24
{
    public class GenericI24Message : GarrinorMessageBase<NoResponse>
    {
        public override ushort ObjectID => 0xFF00;

        public override ushort MessageID { get; }

        public GenericI24Message(ushort messageID)
        {
            MessageID = messageID;
        }

        public byte[] RawFields { get; private set; }

        public override void SetFields(byte[] fields)
        {
            RawFields = fields;
        }

        public override byte[] GetFields()
        {
            // Returns the stored array itself, which is null until SetFields runs.
            return RawFields;
        }
    }
}
