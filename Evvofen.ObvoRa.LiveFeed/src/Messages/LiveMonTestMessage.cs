/*
 * Carries the 'M' frame. Device 'D', zone 'Z' and sequence 'Q' are required, while point name 'N'
 * and the doubles 'S' and 'T' are optional. Absent doubles become null and are written back only
 * when set. MessageString rebuilds the attribute list from the properties before the base class
 * frames it.
 */
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveMonTestMessage : LiveFeedMessage
    {
        public string PointName { get; set; }
        public int ZoneID { get; set; }
        public int DeviceID { get; set; }
        /// <summary>
        /// byte limits Sequence to 0-255, so a frame with "Q256" throws OverflowException in the
        /// constructor.
        /// </summary>
        public byte Sequence { get; set; }
        /// <summary>
        /// Null when the frame had no 'T'; MessageString then omits the code.
        /// </summary>
        public double? TestValue { get; set; }
        public double? SetValue { get; set; }

        public override string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);
                str.AppendLine("        MON/TEST MESSAGE");
                str.AppendLine("Device ID: " + DeviceID.ToString());
                str.AppendLine("Sequence: " + Sequence.ToString());
                str.AppendLine("Point Name: " + PointName);
                str.AppendLine("Zone ID: " + ZoneID.ToString());
                str.AppendLine("Test Value: " + TestValue.ToString());
                str.AppendLine("Set Value: " + SetValue.ToString());
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        /// <summary>
        /// Writes codes in the order Z, Q, T, S, D, N; the constructor looks them up by code, so
        /// this order may differ from its own.
        /// </summary>
        public override string MessageString
        {
            get
            {
                ClearAttributes();

                AddAttribute('Z', ZoneID.ToString());
                AddAttribute('Q', Sequence.ToString());

                if (TestValue != null)
                {
                    AddAttribute('T', TestValue.ToString());
                }
                if (SetValue != null)
                {
                    AddAttribute('S', SetValue.ToString());
                }
                AddAttribute('D', DeviceID.ToString());
                // A null PointName is skipped, so 'N' appears only when a name was received or
                // set.
                AddAttribute('N', PointName);

                return base.MessageString;
            }
        }

        internal LiveMonTestMessage(string message)
            : base(message)
        {
            string val = AttValue('D');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                DeviceID = int.Parse(val);
            }

            val = AttValue('Z');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                ZoneID = int.Parse(val);
            }

            val = AttValue('Q');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                Sequence = byte.Parse(val);
            }

            val = AttValue('N');
            if (val != "")
            {
                // Without 'N', PointName stays null instead of taking AttValue's empty string.
                PointName = val;
            }

            val = AttValue('S');
            if (val == "")
            {
                SetValue = null;
            }
            else
            {
                // double.Parse reads the text in the current culture, the same culture that the
                // nullable ToString in MessageString writes with.
                SetValue = double.Parse(val);
            }

            val = AttValue('T');
            if (val == "")
            {
                TestValue = null;
            }
            else
            {
                TestValue = double.Parse(val);
            }

        }

        public LiveMonTestMessage()
        {
        }
        protected override char MessageCode => 'M';
    }
}
