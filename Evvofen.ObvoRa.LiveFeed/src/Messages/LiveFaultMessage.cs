/*
 * Holds one fault record and converts it to and from the 'F' frame. The string constructor lets
 * the base constructor split the frame into attributes, then reads them by code. '#', 'T', 'I',
 * 'V', 'F', 'L' and 'S' are required, and each one that is absent raises
 * LiveFeedMissingAttributesException; 'D', 'U' and 'O' are optional. MessageString works the other
 * way: it rebuilds the attribute list from the properties before the base class frames it, writing
 * 'D' and 'O' only when they carry a value.
 */
using System;
using System.Globalization;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveFaultMessage : LiveFeedMessage
    {
        /// <summary>
        /// Leaves every property at its default so callers can fill them in before reading
        /// MessageString; Description and Optional start as null.
        /// </summary>
        public LiveFaultMessage()
        {
        }
        /// <summary>
        /// The base constructor has already parsed the attribute list, or thrown
        /// LiveFeedBadFormatException, before this body runs; a malformed number or boolean here
        /// throws rather than being skipped.
        /// </summary>
        internal LiveFaultMessage(string message)
            : base(message)
        {
            string val = AttValue('#');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                // ushort.Parse limits the fault number to 0-65535, so a value such as "70000"
                // throws OverflowException instead of wrapping.
                FaultNumber = ushort.Parse(val);
            }

            // Description is optional: AttValue returns an empty string when 'D' is absent, so the
            // property becomes "" rather than null.
            val = AttValue('D');
            Description = val;

            val = AttValue('T');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                FaultType = ushort.Parse(val);
            }

            val = AttValue('I');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                FaultID = uint.Parse(val);
            }

            val = AttValue('V');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                DeviceID = uint.Parse(val);
            }

            val = AttValue('F');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                // Dates are parsed with the invariant culture, matching the invariant ToString in
                // MessageString, so a value written by this class reads back on any locale; that
                // format drops fractional seconds.
                FirstOccurrence = DateTime.Parse(val, CultureInfo.InvariantCulture);
            }

            val = AttValue('L');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                LastOccurrence = DateTime.Parse(val, CultureInfo.InvariantCulture);
            }

            val = AttValue('S');
            if (val == "")
            {
                throw new LiveFeedMissingAttributesException();
            }
            else
            {
                // bool.Parse accepts "True" or "False" in any letter case, which is what
                // bool.ToString writes in MessageString; anything else, such as "1", throws
                // FormatException.
                Faulted = bool.Parse(val);
            }

            // A missing 'U' leaves Suppressed false, so an absent flag and an explicit false look
            // the same; a missing 'O' leaves Optional null.
            val = AttValue('U');
            if (val != "")
            {
                Suppressed = bool.Parse(val);
            }

            val = AttValue('O');
            if (val != "")
            {
                Optional = short.Parse(val);
            }
        }

        public uint FaultID { get; set; }
        public ushort FaultNumber { get; set; }
        public uint DeviceID { get; set; }
        public ushort FaultType { get; set; }
        public string Description { get; set; }
        public DateTime FirstOccurrence { get; set; }
        public DateTime LastOccurrence { get; set; }
        public bool Faulted { get; set; }
        public short? Optional { get; set; }
        public bool Suppressed { get; set; }

        /// <summary>
        /// Formats the typed properties rather than the raw attribute list, so unlike MessageString
        /// it does not touch the stored attributes.
        /// </summary>
        public override string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);
                str.AppendLine("        FAULT MESSAGE");
                str.AppendLine("Faulted: " + Faulted.ToString());
                str.AppendLine("Suppressed: " + Suppressed.ToString());
                str.AppendLine("Fault ID: " + FaultID.ToString());
                str.AppendLine("Fault Type: " + FaultType.ToString());
                str.AppendLine("Fault Number: " + FaultNumber.ToString());
                str.AppendLine("Device ID: " + DeviceID.ToString());
                str.AppendLine("Description: " + Description);
                str.AppendLine("First Occurrence: " + FirstOccurrence.ToString(CultureInfo.InvariantCulture));
                str.AppendLine("Last Occurrence: " + LastOccurrence.ToString(CultureInfo.InvariantCulture));
                str.AppendLine("Optional: " + Optional.ToString());
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        /// <summary>
        /// Reading this property replaces the stored attribute list with values from the current
        /// properties, so changes made after parsing appear in the output and any extra codes from
        /// the parsed frame are dropped.
        /// </summary>
        public override string MessageString
        {
            get
            {
                ClearAttributes();

                AddAttribute('#', FaultNumber.ToString());
                // AddAttribute skips null or whitespace values, so an empty Description produces
                // no 'D' pair.
                AddAttribute('D', Description);
                AddAttribute('T', FaultType.ToString());
                AddAttribute('I', FaultID.ToString());
                AddAttribute('V', DeviceID.ToString());
                AddAttribute('F', FirstOccurrence.ToString(CultureInfo.InvariantCulture));
                AddAttribute('L', LastOccurrence.ToString(CultureInfo.InvariantCulture));
                AddAttribute('S', Faulted.ToString());
                AddAttribute('U', Suppressed.ToString());
                // 'O' is written only when Optional has a value, mirroring the constructor, which
                // leaves it null when the code is absent.
                if (Optional.HasValue)
                {
                    AddAttribute('O', Optional.ToString());
                }

                return base.MessageString;
            }
        }

        protected override char MessageCode => 'F';
    }
}
