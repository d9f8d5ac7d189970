/*
 * Holds one meter reading in the 'R' frame: a device IP 'D', a zone 'Z', a point name 'P' and an
 * integer value 'V', and parsing requires all four. MessageString writes the same four codes from
 * the properties. Equals matches two readings of the same device, zone and point whatever their
 * values.
 */
using System.Globalization;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveMeterMessage : LiveFeedMessage
    {
        public LiveMeterMessage()
        {
        }
        internal LiveMeterMessage(string message)
            : base(message)
        {
            string val = AttValue('D');
            if (val == string.Empty)
            {
                throw new LiveFeedMissingAttributesException();
            }

            IP = val;

            val = AttValue('Z');
            if (val == string.Empty)
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                ZoneID = int.Parse(val);
            }

            val = AttValue('P');
            if (val == string.Empty)
            {
                throw new LiveFeedMissingAttributesException();
            }

            Point = val;

            val = AttValue('V');
            if (val == string.Empty)
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                // Value must be an integer, so a decimal reading such as "12.5" throws
                // FormatException.
                Value = int.Parse(val);
            }
        }

        protected override char MessageCode => 'R';

        public string IP { get; set; }
        public int ZoneID { get; set; }
        public int Value { get; set; }
        public string Point { get; set; }

        public override string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);
                str.AppendLine("        METER MESSAGE");
                str.AppendLine("Device IP: " + IP);
                str.AppendLine("Zone ID: " + ZoneID.ToString(CultureInfo.InvariantCulture));
                str.AppendLine("Point: " + Point);
                str.AppendLine("Value: " + Value.ToString(CultureInfo.InvariantCulture));
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        public override string MessageString
        {
            get
            {
                ClearAttributes();

                // A null or blank IP or Point is skipped by AddAttribute, and parsing that frame
                // back would then throw LiveFeedMissingAttributesException.
                AddAttribute('D', IP);
                AddAttribute('Z', ZoneID.ToString(CultureInfo.InvariantCulture));
                AddAttribute('P', Point);
                AddAttribute('V', Value.ToString(CultureInfo.InvariantCulture));

                return base.MessageString;
            }
        }

        /// <summary>
        /// Compares identity fields only and ignores Value; source must not be null. This overloads
        /// object.Equals rather than overriding it, so hashing collections and == still use
        /// reference equality.
        /// </summary>
        public bool Equals(LiveMeterMessage source)
        {
            return source.IP == IP &&
                source.ZoneID == ZoneID &&
                source.Point == Point;
        }
    }
}
