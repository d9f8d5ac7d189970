/*
 * Announcement status message for object 0x1000, message 0x0004. It holds one status byte followed
 * by a two-byte announcement ID in BitConverter's machine byte order, three bytes in all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class AnnouncementActiveStatus: GarrinorMessageBase<NoResponse>
    {
        public Status AnnouncementStatus { get; set; }
        public ushort AnnouncementID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.Add((byte) AnnouncementStatus);
            fields.AddRange(BitConverter.GetBytes(AnnouncementID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // Short input falls back to 0: an empty array gives NotStarted, and fewer than three
            // bytes leaves the ID at 0.
            AnnouncementStatus = (Status) (fields.Length > 0 ? fields[0] : 0);
            AnnouncementID = (ushort)((fields.Length > 2) ? BitConverter.ToUInt16(fields, 1) : 0);
        }

        public override ushort ObjectID => 0x1000;
        public override ushort MessageID => 0x0004;

        public enum Status : byte
        {
            NotStarted,
            Active,
            Ready,
            Idle,
            Busy,
            Complete
        }
    }
}
