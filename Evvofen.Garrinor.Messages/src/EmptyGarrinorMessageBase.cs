/*
 * Base for messages with no payload: incoming fields are ignored and an empty field array is sent.
 */
namespace Evvofen.Garrinor.Messages
{
    public abstract class EmptyGarrinorMessageBase<TResponse> : GarrinorMessageBase<TResponse>
        where TResponse : class, IGarrinorMessage
    {
        public override void SetFields(byte[] fields) {}

        public override byte[] GetFields()
        {
            return new byte[0];
        }
    }
}
