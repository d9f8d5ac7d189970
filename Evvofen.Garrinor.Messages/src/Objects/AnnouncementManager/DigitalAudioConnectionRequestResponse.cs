/*
 * Payload of the reply to a digital audio connection request, object 0x1000, message 0x8021.
 * GetFields appends the connection ID and device ID after ResponseBase's bytes. SetFields passes
 * the buffer to the base first and then reads both IDs from offsets 1 and 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalAudioConnectionRequestResponse : ResponseBase
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x8021; 

        public ushort ConnectionID { get; set; }

        public ushort DeviceID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(base.GetFields());
            fields.AddRange(BitConverter.GetBytes(ConnectionID));
            fields.AddRange(BitConverter.GetBytes(DeviceID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            // A buffer shorter than 5 bytes leaves both IDs unchanged.
            if (fields.Length >= 5)
            {
                ConnectionID = BitConverter.ToUInt16(fields, 1);
                DeviceID = BitConverter.ToUInt16(fields, 3);
            }
        }
    }
}
