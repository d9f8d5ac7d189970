/*
 * Request for object 0x4100, message 3, whose only payload is a Reports flags value written as two
 * bytes in BitConverter's byte order.
 */
using System;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.Reporter
{
    public class UnsubscribeToReports : GarrinorMessageBase<GenericResponse>
    {
        public Reports ReportsToUnsubscribeFrom { get; set; }

        public override ushort ObjectID
        {
            get { return 0x4100; }
        }

        public override ushort MessageID
        {
            get { return 3; }
        }

        public override void SetFields(byte[] fields)
        {
            // Input shorter than two bytes leaves the value unchanged, and any extra bytes are
            // ignored.
            if (fields.Length >= 2)
            {
                ReportsToUnsubscribeFrom = (Reports)BitConverter.ToUInt16(fields, 0);
            }
        }

        public override byte[] GetFields()
        {
            return BitConverter.GetBytes((UInt16)ReportsToUnsubscribeFrom);
        }
    }
}
