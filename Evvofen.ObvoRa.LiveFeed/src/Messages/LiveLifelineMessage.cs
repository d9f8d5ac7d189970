/*
 * Carries a system number plus three optional flags in the 'L' frame. Only '#' is required. 'V',
 * 'M' and 'S' stay null when absent, so MessageString writes back only the flags that were
 * received or set, and a parsed frame comes back out with the same codes.
 */
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveLifelineMessage : LiveFeedMessage
    {
        public LiveLifelineMessage()
        {
            CurrentlyMonitoring = null;
            VacsActive = null;
            PollStatus = null;
        }
        /// <summary>
        /// AttValue looks codes up by character, so the order of the checks here and of the writes
        /// in MessageString need not match the frame order.
        /// </summary>
        internal LiveLifelineMessage(string message)
            : base(message)
        {
            CurrentlyMonitoring = null;
            VacsActive = null;
            PollStatus = null;

            string val = AttValue('#');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                // A missing '#' throws LiveFeedMissingAttributesException, while a malformed or
                // out-of-range number throws FormatException or OverflowException from int.Parse.
                SystemNumber = int.Parse(val);
            }

            val = AttValue('V');
            if (val != "")
            {
                VacsActive = bool.Parse(val);
            }

            val = AttValue('M');
            if (val != "")
            {
                CurrentlyMonitoring = bool.Parse(val);
            }

            val = AttValue('S');
            if (val != "")
            {
                PollStatus = bool.Parse(val);
            }
        }

        public int SystemNumber { get; set; }
        /// <summary>
        /// Null means the flag was not in the frame, which is distinct from false.
        /// </summary>
        public bool? CurrentlyMonitoring { get; set; }
        public bool? VacsActive { get; set; }
        public bool? PollStatus { get; set; }

        public override string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);
                str.AppendLine("        LIFELINE MESSAGE");
                str.AppendLine("System Number: " + SystemNumber.ToString());
                str.AppendLine("Currently Monitoring: " + CurrentlyMonitoring.ToString());
                str.AppendLine("VACS Active: " + VacsActive.ToString());
                str.AppendLine("Poll Status: " + PollStatus.ToString());
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        public override string MessageString
        {
            get
            {
                // Rebuilds the attribute list from the properties on every read, so attributes
                // kept from parsing are discarded.
                ClearAttributes();

                AddAttribute('#', SystemNumber.ToString());

                if (CurrentlyMonitoring != null)
                    AddAttribute('M', CurrentlyMonitoring.Value.ToString());

                if (VacsActive != null)
                    AddAttribute('V', VacsActive.Value.ToString());

                if (PollStatus != null)
                    AddAttribute('S', PollStatus.Value.ToString());

                return base.MessageString;
            }
        }

        protected override char MessageCode => 'L';
    }
}
