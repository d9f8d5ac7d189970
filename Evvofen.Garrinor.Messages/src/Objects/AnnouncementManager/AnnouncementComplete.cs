/*
 * Announcement-complete message for object 0x1000, message 0x0003, carrying only a two-byte
 * announcement ID; its reply is a GenericResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class AnnouncementComplete : GarrinorMessageBase<GenericResponse>
    {
        public ushort AnnouncementID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(BitConverter.GetBytes(AnnouncementID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // With fewer than two bytes, the ID keeps its previous value.
            if(fields.Length > 1)
            {
                AnnouncementID = BitConverter.ToUInt16(fields, 0);
            }
        }

        /// <summary>
        /// Sends without building an instance and returns the raw ResponseMessage uninterpreted; an
        /// omitted timeout or retry count is passed on as null.
        /// </summary>
        public static ResponseMessage Send(string iP, ushort anncID, object synchContext,
            TimeSpan? timeout = null, int? retries = null)
        {
            // This sends message ID 0x0003, matching this class's MessageID rather than
            // EndAnnouncement's 0x0002.
            return GarriNorServiceTalker.Instance.SendMessageWithRetries(iP, 0x1000, 0x0003, BitConverter.GetBytes(anncID), synchContext, timeout, retries);
        }

        public override ushort ObjectID => 0x1000;
        public override ushort MessageID => 0x0003;
    }
}
