/*
 * Sets the node date for object 0x0100, message 0x0004. The payload is the date as ten ASCII
 * characters, month/day/year, with a two-digit month and day and a four-digit year.
 */
using System;
using System.Globalization;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public sealed class SetDate : GarrinorMessageBase<GenericResponse>
    {
        public DateTime DateToSet { get; set; }

        public override void SetFields(byte[] fields)
        {
            // Fewer than ten bytes leaves DateToSet unchanged; the invariant culture reads the
            // month first, matching GetFields.
            if (fields.Length >= 10)
            {
                var dtStr = System.Text.Encoding.ASCII.GetString(fields, 0, 10);
                DateToSet = DateTime.Parse(dtStr, CultureInfo.InvariantCulture);
            }
        }

        public override byte[] GetFields()
        {
            var dtStr = DateToSet.Month.ToString("D2") + '/' + DateToSet.Day.ToString("D2") + '/' + DateToSet.Year.ToString("D4");
            return System.Text.Encoding.ASCII.GetBytes(dtStr);
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x0004;
    }
}
