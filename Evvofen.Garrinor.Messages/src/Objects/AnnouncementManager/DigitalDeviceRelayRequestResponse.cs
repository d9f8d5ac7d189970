/*
 * Reply payload for a relay request, object 0x1000, message 0x8025: ResponseBase's bytes followed
 * by ActionID and DeviceID. SetFields reads the two IDs at offsets 1 and 3 after the base has seen
 * the buffer, and leaves them unchanged when fewer than 5 bytes arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalDeviceRelayRequestResponse : ResponseBase
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x8025;

        public ushort ActionID { get; set; }

        public ushort DeviceID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(base.GetFields());
            fields.AddRange(BitConverter.GetBytes(ActionID));
            fields.AddRange(BitConverter.GetBytes(DeviceID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >= 5)
            {
                ActionID = BitConverter.ToUInt16(fields, 1);
                DeviceID = BitConverter.ToUInt16(fields, 3);
            }
        }
    }
}
