/*
 * Defines an empty request (object 0x1100, message 0x0112) and a response carrying a 16-bit device
 * ID. The response writes ResponseBase's bytes followed by the ID in BitConverter's byte order.
 * Reading takes the ID from bytes 1 and 2.
 */
using System;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Get the IEDvoice ID of the particular Audio Controller type device
    /// </summary>
    public sealed class GetDeviceID : EmptyGarrinorMessageBase<GetDeviceIDResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 0x0112; }
        }
    }

    /// <summary>
    /// Response for device ID request
    /// </summary>
    public sealed class GetDeviceIDResponse : ResponseBase
    {
        /// <summary>
        /// EVVOFENVoice ID of the device
        /// </summary>
        public ushort DeviceID { get; set; }

        public override byte[] GetFields()
        {
            var results = new byte[] { };
            results = results.Concat(base.GetFields()).ToArray();
            results = results.Concat(BitConverter.GetBytes(DeviceID)).ToArray();

            return results;
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            // Null input or fewer than 3 bytes leaves DeviceID unchanged. On a little-endian
            // machine, bytes {s, 0x34, 0x12} give 0x1234.
            if (fields != null && fields.Length >= 3)
            {
                DeviceID = BitConverter.ToUInt16(fields, 1);
            }
        }

        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 0x8112; }
        }
    }
}
