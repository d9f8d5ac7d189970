/*
 * Sets the node time for object 0x0100, message 0x0005; the payload is the time as eight ASCII
 * characters, HH:mm:ss.
 */
using System;
using System.Globalization;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public sealed class SetTime : GarrinorMessageBase<GenericResponse>
    {
        public TimeSpan TimeToSet { get; set; }

        public override void SetFields(byte[] fields)
        {
            // Fewer than eight bytes keeps the old value.
            if (fields.Length >= 8)
            {
                var timeStr = System.Text.Encoding.ASCII.GetString(fields, 0, 8);
                TimeToSet = TimeSpan.Parse(timeStr, CultureInfo.InvariantCulture);
            }
        }

        public override byte[] GetFields()
        {
            // Seven hours, five minutes and three seconds become 07:05:03; days are not sent.
            var dtStr = TimeToSet.Hours.ToString("D2") + ":" + TimeToSet.Minutes.ToString("D2") + ":" + TimeToSet.Seconds.ToString("D2");
            return System.Text.Encoding.ASCII.GetBytes(dtStr);
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x0005;
    }
}
