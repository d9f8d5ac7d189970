/*
 * Sends a two-byte device ID to the AudioController, which answers with a GenericResponse.
 */
using System;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class SetDeviceID : GarrinorMessageBase<GenericResponse>
    {
        public ushort DeviceID { get; set; }

        /// <summary>
        /// BitConverter follows host byte order, so on a little-endian host 0x1234 becomes {0x34,
        /// 0x12}.
        /// </summary>
        public override byte[] GetFields()
        {
            return BitConverter.GetBytes(DeviceID);
        }

        /// <summary>
        /// Null input or fewer than two bytes leaves DeviceID unchanged.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            if ((fields != null) && (fields.Length >= 2))
                DeviceID = BitConverter.ToUInt16(fields, 0);
        }

        public override ushort ObjectID
        {
            get { return ((ushort)GarrinorObjectIDs.AudioController); }
        }

        public override ushort MessageID
        {
            get { return ((ushort)AudioController.MessageID.SetDeviceID); }
        }
    }
}
