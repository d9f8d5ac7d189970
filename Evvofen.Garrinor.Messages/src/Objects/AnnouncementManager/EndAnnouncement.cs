/*
 * Ends an announcement, object 0x1000, message 0x0002, with GenericResponse as the reply type; the
 * payload is the two-byte AnnouncementID. Send builds the same payload from anncID without
 * creating an instance. It passes the payload with hard-coded IDs to SendMessageWithRetries, so
 * those IDs must stay in step with ObjectID and MessageID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class EndAnnouncement : GarrinorMessageBase<GenericResponse>
    {
        public override ushort ObjectID => 0x1000; 

        public override ushort MessageID => 0x0002; 

        public ushort AnnouncementID { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(BitConverter.GetBytes(AnnouncementID));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // At least 2 bytes are needed, and any extra bytes are ignored.
            if (fields.Length > 1)
            { AnnouncementID = BitConverter.ToUInt16(fields, 0); }
        }

        public static ResponseMessage Send(string iP, ushort anncID, object synchContext, 
            TimeSpan? timeout = null, int? retries = null)
        {
            return GarriNorServiceTalker.Instance.SendMessageWithRetries(iP, 0x1000, 0x0002, BitConverter.GetBytes(anncID), synchContext, timeout, retries);
        }
    }
}
