/*
 * Request for object 0x1000, message 0x0027, whose payload is only the two-byte DeviceId.
 * SetFields accepts only a buffer of exactly two bytes and leaves DeviceId unchanged for any other
 * length.
 */
using System;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalDeviceInputStatusRequest : GarrinorMessageBase<DigitalDeviceInputStatusRequestResponse>
    {
        public DigitalDeviceInputStatusRequest(bool lirMode = false) : base() { }

        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x0027; //39; 0x8027 for response.

        public ushort DeviceId { get; set; }

        public override byte[] GetFields()
        {
            return BitConverter.GetBytes(DeviceId);
        }

        #region Interface Implementations
        public override void SetFields(byte[] fields)
        {
            if (fields.Length == 2)
            { DeviceId = BitConverter.ToUInt16(fields, 0); }
        }
        #endregion
    }
}
