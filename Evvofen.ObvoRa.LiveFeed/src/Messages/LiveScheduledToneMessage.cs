/*
 * Carries a scheduled bell event in the 'T' frame: tone 'I', template 'P', status 'A' and time
 * 'T'. Every attribute is optional when parsing. A missing one leaves its property at the value
 * the parameterless constructor sets, so both construction paths agree on defaults. MessageString
 * always writes 'A' and 'T', and writes the ids only when they are set.
 */
using System;
using System.Globalization;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveScheduledToneMessage : LiveFeedMessage
    {
        internal LiveScheduledToneMessage(string message)
            : base(message)
        {
            string val = AttValue('I');
            // AttValue already trims, so this whitespace test behaves the same as an empty-string
            // check.
            if (!string.IsNullOrWhiteSpace(val))
            {
                ToneID = int.Parse(val);
            }

            val = AttValue('P');
            if (!string.IsNullOrWhiteSpace(val))
            {
                TemplateID = int.Parse(val);
            }

            val = AttValue('A');
            if (!string.IsNullOrWhiteSpace(val))
            {
                // The integer is cast without a range check, so "A1" gives Played, while an
                // undefined "A7" is stored as 7 and Status.ToString prints "7".
                Status = (BellStatus)int.Parse(val);
            }

            val = AttValue('T');
            if (!string.IsNullOrWhiteSpace(val))
            {
                Time = DateTime.Parse(val, CultureInfo.InvariantCulture);
            }
        }

        public LiveScheduledToneMessage()
        {
            ToneID = null;
            TemplateID = null;
            Status = BellStatus.Scheduled;
            Time = DateTime.MinValue;
        }

        public int? ToneID { get; set; }
        public int? TemplateID { get; set; }
        public BellStatus Status { get; set; }
        public DateTime Time { get; set; }

        public override string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);
                str.AppendLine("        DEBUG MESSAGE");
                str.AppendLine("TemplateID: " + TemplateID.ToString());
                str.AppendLine("ToneID: " + ToneID.ToString());
                str.AppendLine("Status: " + Status.ToString());
                str.AppendLine("Time: " + Time.ToString(CultureInfo.InvariantCulture));
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        public override string MessageString
        {
            get
            {
                ClearAttributes();

                if (ToneID != null)
                {
                    AddAttribute('I', ToneID.ToString());
                }

                if (TemplateID != null)
                {
                    AddAttribute('P', TemplateID.ToString());
                }

                // Status is written as its integer, for example Skipped as "2" and Error as "-1",
                // matching the cast in the constructor.
                AddAttribute('A', ((int)Status).ToString());
                // Time is always written, so a message whose time was never set sends
                // DateTime.MinValue in invariant format.
                AddAttribute('T', Time.ToString(CultureInfo.InvariantCulture));

                return base.MessageString;
            }
        }

        protected override char MessageCode => 'T';
    }
}
