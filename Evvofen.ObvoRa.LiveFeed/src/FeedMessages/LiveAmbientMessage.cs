/*
 * Converts ambient level readings between a flat attribute string and an AmbientMessage that this
 * class wraps, with every property reading and writing the wrapped Message. The string constructor
 * reads each value by its one-character key, and MessageString writes the same keys back in the
 * same encodings. DeviceID and ZoneID are always read and always written. The other values are
 * optional: each one is read only when its value is non-empty, and written only when it is set.
 */
using Evvofen.ObvoRa.LiveFeed.Messages;
using System;
using System.Linq;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages
{
    /// <summary>
    /// An ambient level message.
    /// </summary>
    public class LiveAmbientMessage : LiveFeedMessage<AmbientMessage>
    {
        #region Constructors

        /// <summary>
        /// Builds a new <see cref="LiveAmbientMessage"/> object 
        /// with the underlying <see cref="AmbientMessage"/> instantiated, 
        /// but none of the attributes of it set.
        /// </summary>
        public LiveAmbientMessage()
            : base()
        {

        }

        /// <summary>
        /// Builds a new <see cref="LiveAmbientMessage"/> object with the 
        /// given analog message.
        /// </summary>
        /// <param name="msg">The analog message.</param>
        public LiveAmbientMessage(AmbientMessage msg)
            : base(msg)
        {
            
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="message">The message string.</param>
        internal LiveAmbientMessage(string message)
            : base(message)
        {
            // 'D' and 'Z' are parsed without a length check, so an empty or non-numeric value
            // makes int.Parse throw FormatException. Unlike the announcement parser, this
            // constructor does not wrap that exception in a feed-specific one.
            var val = AttValue('D');
            DeviceID = int.Parse(val);

            val = AttValue('Z');
            ZoneID = int.Parse(val);

            // For each optional key, an empty value skips the assignment and leaves the nullable
            // property as it already was on the wrapped message.
            val = AttValue('S');
            if (val.Length > 0)
                SensorLevel = int.Parse(val);

            val = AttValue('A');
            if (val.Length > 0)
                AmbientLevel = int.Parse(val);

            val = AttValue('P');
            if (val.Length > 0)
                ProgramLevel = int.Parse(val);

            val = AttValue('F');
            if (val.Length > 0)
                FeedbackConstant = int.Parse(val);

            val = AttValue('C');
            if (val.Length > 0)
                ChannelLevel = int.Parse(val);

            // Enum.Parse with ignoreCase set accepts a member name in any letter case or a numeric
            // string, so the integer form that MessageString writes for 'L' parses back to the
            // same member. A name that matches no member throws ArgumentException.
            val = AttValue('L');
            if (val.Length > 0)
                CalibrationStatus = (CalibrationStatus)Enum.Parse(typeof(CalibrationStatus), val, true);

            // 'E' and 'I' are stored as raw strings. Any non-empty value, even whitespace alone,
            // is kept here, but MessageString only writes them back when they are not blank.
            val = AttValue('E');
            if (val.Length > 0)
                ErrorString = val;

            val = AttValue('I');
            if (val.Length > 0)
                IP = val;


        }

        #endregion

        #region Properties

        /// <inheritdoc cref="AmbientMessage.DeviceID"/>
        public int DeviceID
        {
            // No property keeps its own field; each one forwards to the wrapped Message, so all
            // state lives there.
            get => Message.DeviceID;
            set => Message.DeviceID = value;
        }

        /// <inheritdoc cref="AmbientMessage.ZoneID"/>
        public int ZoneID
        {
            get => Message.ZoneID;
            set => Message.ZoneID = value;
        }

        /// <inheritdoc cref="AmbientMessage.SensorLevel"/>
        public int? SensorLevel
        {
            get => Message.SensorLevel;
            set => Message.SensorLevel = value;
        }

        /// <inheritdoc cref="AmbientMessage.AmbientLevel"/>
        public int? AmbientLevel
        {
            get => Message.AmbientLevel;
            set => Message.AmbientLevel = value;
        }

        /// <inheritdoc cref="AmbientMessage.ProgramLevel"/>
        public int? ProgramLevel
        {
            get => Message.ProgramLevel;
            set => Message.ProgramLevel = value;
        }
        
        /// <inheritdoc cref="AmbientMessage.FeedbackConstant"/>
        public int? FeedbackConstant
        {
            get => Message.FeedbackConstant;
            set => Message.FeedbackConstant = value;
        }

        /// <inheritdoc cref="AmbientMessage.ChannelLevel"/>
        public int? ChannelLevel
        {
            get => Message.ChannelLevel;
            set => Message.ChannelLevel = value;
        }

        /// <inheritdoc cref="AmbientMessage.IP"/>
        public string IP
        {
            get => Message.IP;
            set => Message.IP = value;
        }

        /// <inheritdoc cref="AmbientMessage.ErrorString"/>
        public string ErrorString
        {
            get => Message.ErrorString;
            set => Message.ErrorString = value;
        }

        /// <inheritdoc cref="AmbientMessage.CalibrationStatus"/>
        public CalibrationStatus? CalibrationStatus
        {
            get => Message.CalibrationStatus;
            set => Message.CalibrationStatus = value;
        }

        #endregion

        #region Overrides

        /// <inheritdoc/>
        public override string DebugString
        {
            get
            {
                // StringBuilder.Append of a null nullable appends nothing, so an unset level
                // prints as its label followed by an empty value. CalibrationStatus prints by
                // member name, and ErrorString is not listed.
                var sb = new StringBuilder();

                sb.AppendLine(DebugDivider);

                sb.AppendLine("        AMBIENT MESSAGE");
                sb.Append("Device ID: ").Append(DeviceID).AppendLine();
                sb.Append("Zone ID: ").Append(ZoneID).AppendLine();
                sb.Append("Sensor Level: ").Append(SensorLevel).AppendLine();
                sb.Append("Ambient Level: ").Append(AmbientLevel).AppendLine();
                sb.Append("Channel Level: ").Append(ChannelLevel).AppendLine();
                sb.Append("Program Level: ").Append(ProgramLevel).AppendLine();
                sb.Append("Feedback Constant: ").Append(FeedbackConstant).AppendLine();
                sb.Append("Calibration Status: ").Append(CalibrationStatus).AppendLine();
                sb.Append("IP: ").AppendLine(IP);

                sb.AppendLine(DebugDivider);

                return sb.ToString();
            }
        }

        /// <inheritdoc/>
        public override string MessageString
        {
            get
            {
                // Attributes are cleared before any are added, and base.MessageString is read only
                // after all the AddAttribute calls, so the base result reflects this call's
                // values. D and Z are always added; the rest are added only when set.
                ClearAttributes();
                AddAttribute('D', DeviceID.ToString());
                AddAttribute('Z', ZoneID.ToString());

                // Add the optional ones.
                if(SensorLevel != null)
                    AddAttribute('S', SensorLevel.ToString());

                if (AmbientLevel != null)
                    AddAttribute('A', AmbientLevel.ToString());

                if (ProgramLevel != null)
                    AddAttribute('P', ProgramLevel.ToString());

                if (FeedbackConstant != null)
                    AddAttribute('F', FeedbackConstant.ToString());

                if (ChannelLevel != null)
                    AddAttribute('C', ChannelLevel.ToString());

                // The 'L' value is the enum's integer value, not its name. For example, a member
                // whose value is 2 is written as "2", which the string constructor turns back into
                // that member.
                if (CalibrationStatus != null)
                    AddAttribute('L', ((int)CalibrationStatus.Value).ToString());

                // IP and ErrorString are skipped when null, empty or whitespace, so a blank value
                // is never written out.
                if (!string.IsNullOrWhiteSpace(IP))
                    AddAttribute('I', IP);

                if (!string.IsNullOrWhiteSpace(ErrorString))
                    AddAttribute('E', ErrorString);

                return base.MessageString;
            }
        }

        /// <inheritdoc/>
        protected override char MessageCode => 'B';
        #endregion
    }
}
