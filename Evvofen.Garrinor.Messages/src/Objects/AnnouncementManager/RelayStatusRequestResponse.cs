/*
 * Reply for object 0x1000, message 0x8026: ResponseBase's bytes, then RelayNumber and a two-byte
 * ActionID. SetFields reads these at offsets 1 and 2–3 after the base has seen the buffer. It
 * ignores them when fewer than 4 bytes arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class RelayStatusRequestResponse : ResponseBase
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x8026;

        public byte RelayNumber { get; set; }

        public ushort ActionID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(base.GetFields());
            fields.Add(RelayNumber);
            fields.AddRange(BitConverter.GetBytes(ActionID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >= 4)
            {
                RelayNumber = fields[1];
                ActionID = BitConverter.ToUInt16(fields, 2);
            }
        }
    }
}
