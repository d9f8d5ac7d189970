/*
 * Base for replies whose first field byte is a status code; ResponseFlag is the top bit that marks
 * a reply's message ID.
 */
namespace Evvofen.Garrinor.Messages
{
    public abstract class ResponseBase : GarrinorMessageBase<NoResponse>
    {
        public const ushort ResponseFlag = 0x8000;

        public byte StatusCode { get; set; }

        public override byte[] GetFields()
        {
            return new[] { StatusCode };
        }

        public override void SetFields(byte[] fields)
        {
            // Null or empty fields give status 0.
            StatusCode = (fields == null || fields.Length == 0) ? (byte) 0 : fields[0];
        }
    }
}
