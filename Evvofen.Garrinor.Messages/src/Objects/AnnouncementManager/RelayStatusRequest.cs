/*
 * Request for object 0x1000, message 0x0026, whose one-byte payload is RelayNumber. An empty
 * buffer leaves RelayNumber unchanged.
 */
namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class RelayStatusRequest : GarrinorMessageBase<RelayStatusRequestResponse>
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x0026; //38; 0x8026 for response.

        public byte RelayNumber { get; set; }

        #region Interface Implementations
        public override byte[] GetFields()
        {
            return new[] {RelayNumber};
        }

        public override void SetFields(byte[] fields)
        {
            if (fields.Length >= 1)
            { RelayNumber = fields[0]; }
        }
        #endregion
    }
}
