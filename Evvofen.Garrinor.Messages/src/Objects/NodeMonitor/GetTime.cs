/*
 * Time query for object 0x0100, message 0x0007, with an empty payload. Its reply, 0x8007, is a
 * status byte followed by the time as eight ASCII characters, HH:mm:ss.
 */
using System;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public sealed class GetTime : EmptyGarrinorMessageBase<GetTimeResponse>
    {
        public override ushort ObjectID => 0x0100;
        public override ushort MessageID => 0x0007;
    }
    public sealed class GetTimeResponse : ResponseBase
    {
        public TimeSpan Time { get; set; }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            // The base reads the status; the time needs all nine bytes and otherwise keeps its
            // value.
            if (fields.Length >= 9)
            {
                var timeStr = System.Text.Encoding.ASCII.GetString(fields, 1, 8);
                // ReSharper disable once ArrangeStaticMemberQualifier
                Time = TimeSpan.Parse(timeStr, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override byte[] GetFields()
        {
            var fields = new System.Collections.Generic.List<byte>();
            fields.Add(StatusCode);
            // Only the hours component is written, so days are dropped: 1 day 2 h 5 min 9 s
            // becomes 02:05:09.
            var time = Time.Hours.ToString("D2") + ":" + Time.Minutes.ToString("D2") + ":" + Time.Seconds.ToString("D2");
            fields.AddRange(System.Text.Encoding.ASCII.GetBytes(time));
            return fields.ToArray();
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x8007;
    }
}
