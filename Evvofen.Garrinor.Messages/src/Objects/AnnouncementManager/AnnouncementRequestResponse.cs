/*
 * Reply to AnnouncementRequest (object 0x1000, message 0x8001); it appends a two-byte
 * AnnouncementID after the ResponseBase fields.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class AnnouncementRequestResponse : ResponseBase
    {
        public ushort AnnouncementID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>(base.GetFields());
            fields.AddRange(BitConverter.GetBytes(AnnouncementID));

            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            // Reads AnnouncementID from bytes 1 and 2, just after the first byte; payloads of two
            // bytes or fewer leave it unchanged.
            if (fields.Length > 2)
            {
                AnnouncementID = BitConverter.ToUInt16(fields, 1);
            }
        }

        public override ushort ObjectID { get { return 0x1000; } }

        public override ushort MessageID { get { return 0x8001; } }
    }
}
