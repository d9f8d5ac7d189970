/*
 * Converts feed messages between a framed text form and a list of single-character codes with
 * string values. A frame is STX, the message code, then semicolon-separated code-plus-value pairs
 * inside square brackets, then ETX. The static factory picks the subclass from the character
 * before the last '[', and the subclass constructor reads its fields with AttValue once the base
 * constructor has parsed the attributes. Subclasses that override MessageString clear the list,
 * refill it from their properties, then call the base getter. Values are escaped when stored and
 * unescaped on lookup, so ';', '[' and ']' survive framing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public abstract class LiveFeedMessage
    {
        protected const string DebugDivider = "****************************************";

        /// <summary>
        /// Code/value pairs in frame order; values are held in escaped form, and because every
        /// insert goes through AddAttribute there is at most one entry per code.
        /// </summary>
        private readonly List<LiveFeedAttribute> attributes;

        /// <summary>
        /// Parses at once, so a subclass constructor body can call AttValue straight away; a wrong
        /// code or missing brackets throws LiveFeedBadFormatException before the subclass body
        /// runs.
        /// </summary>
        protected LiveFeedMessage(string messageString)
        {
            attributes = new List<LiveFeedAttribute>();

            InterpretMessage(messageString);
        }

        protected LiveFeedMessage()
        {
            attributes = new List<LiveFeedAttribute>();
        }

        /// <summary>
        /// Frames the current attribute list. For example, pairs ('#',"5") and ('X',"ab") with code
        /// 'H' give STX + "H[#5;Xab]" + ETX, and an empty list gives "H[]".
        /// </summary>
        public virtual string MessageString => string.Format(
            "{0}{1}[{2}]{3}",
            Convert.ToChar(2),
            MessageCode,
            string.Join(";", attributes.Select(a => string.Format("{0}{1}", a.Code, a.Value))),
            Convert.ToChar(3)
        );

        /// <summary>
        /// Lists each stored value in its escaped form, then the framed string.
        /// </summary>
        public virtual string DebugString
        {
            get
            {
                StringBuilder str = new StringBuilder();

                str.AppendLine(DebugDivider);

                foreach (LiveFeedAttribute attribute in attributes)
                {
                    str.AppendLine($"{attribute.Code}: {attribute.Value}");
                }

                str.AppendLine(MessageString);
                str.AppendLine(DebugDivider);

                return str.ToString();
            }
        }

        public string AttributeDebugString
        {
            get
            {
                StringBuilder attStr = new StringBuilder();

                for (int i = 0; i < attributes.Count; i++)
                {
                    attStr.AppendLine(attributes[i].Code + " = " + attributes[i].Value);
                }

                return attStr.ToString();
            }
        }

        /// <summary>
        /// Splits a buffer on ETX and yields one message per recognised frame; pieces with no
        /// matching code, including the empty piece after a trailing ETX, are skipped. The iterator
        /// is lazy, so a constructor exception surfaces during enumeration and ends it.
        /// </summary>
        public static IEnumerable<LiveFeedMessage> CreateEVVOFENLiveFeedMessages(string messagesString)
        {
            var messageStrings = messagesString.Split(Convert.ToChar(3));

            for (int i = 0; i < messageStrings.Length; i++)
            {
                LiveFeedMessage message = CreateEVVOFENLiveFeedMessage(messageStrings[i]);
                if (message != null)
                {
                    yield return message;
                }
            }
        }

        /// <summary>
        /// Chooses the subclass from the character before the last '[' and passes it the whole
        /// piece; the subclass constructor then checks that code again and parses the attributes.
        /// </summary>
        public static LiveFeedMessage CreateEVVOFENLiveFeedMessage(string messageString)
        {
            switch (GetMessageCode(messageString))
            {
                case 'A':
                    return new LiveAnnouncementMessage(messageString);

                case 'N':
                    return new LiveInternalMessage(messageString);

                case 'V':
                    return new LiveDeviceMessage(messageString);

                case 'F':
                    return new LiveFaultMessage(messageString);

                case 'M':
                    return new LiveMonTestMessage(messageString);

                case 'R':
                    return new LiveMeterMessage(messageString);

                case 'B':
                    return new LiveAmbientMessage(messageString);

                case 'T':
                    return new LiveScheduledToneMessage(messageString);

                case 'L':
                    return new LiveLifelineMessage(messageString);
                case 'H':
                    return new LiveHeartbeatMessage(messageString);

                case 'S':
                    return new LiveBarbMessage(messageString);

                // Unknown codes, and text with no '[' after its first character, return null
                // rather than throwing.
                default:

                    return null;
            }
        }

        protected abstract char MessageCode { get; }

        protected void ClearAttributes()
        {
            attributes?.Clear();
        }

        /// <summary>
        /// Returns the unescaped, trimmed value of the last entry with this code, or an empty
        /// string when there is none, which is why constructors test against "" for missing
        /// attributes. For example, a stored "a&amp;sc!b " reads back as "a;b".
        /// </summary>
        protected string AttValue(char code)
        {
            string CodeVal = string.Empty;

            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i].Code == code)
                {
                    CodeVal = attributes[i].Value.Replace(_sc, ";").Replace(_sbl, "[").Replace(_sbr, "]").Trim();
                }
            }

            return CodeVal;
        }

        /// <summary>
        /// Stores an escaped value under a code, replacing an existing entry in place so the
        /// position of that code in the frame is kept.
        /// </summary>
        protected void AddAttribute(char code, string value)
        {
            // Null or whitespace values are dropped, so such a property is absent from the frame
            // and reads back as an empty string.
            if (string.IsNullOrWhiteSpace(value))
                return;

            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i].Code == code)
                {
                    // LiveFeedAttribute is a struct, so the list element is copied, changed and
                    // written back; assigning to attributes[i].Value directly would not compile.
                    LiveFeedAttribute a = attributes[i];
                    a.Value = scrubCharacters(value);
                    attributes[i] = a;
                    return;
                }
            }

            LiveFeedAttribute att = new LiveFeedAttribute
            {
                Code = code,
                Value = scrubCharacters(value)
            };

            attributes.Add(att);
        }

        /// <summary>
        /// Escape tokens standing for ';', '[' and ']' inside values, so they cannot be taken for
        /// the pair separator or the brackets.
        /// </summary>
        private const string _sc = "&sc!";
        private const string _sbl = "&sbl!";
        private const string _sbr = "&sbr!";

        private string scrubCharacters(string message)
        {
            return message?.Replace(";", _sc).Replace("[", _sbl).Replace("]", _sbr) ?? string.Empty;
        }

        /// <summary>
        /// Clears the list first, then treats each ';'-separated piece as a one-character code
        /// followed by its value. Pieces shorter than two characters, such as the empty piece in
        /// "#5;;X1" or a bare code, are ignored.
        /// </summary>
        private void ParseAttributes(string attStr)
        {
            string[] attPairs = attStr.Split(';');

            attributes.Clear();

            for (int i = 0; i < attPairs.Length; i++)
            {
                if (attPairs[i].Length >= 2)
                {
                    AddAttribute(attPairs[i][0], attPairs[i].Substring(1, attPairs[i].Length - 1));
                }
            }
        }

        /// <summary>
        /// Strips STX and ETX wherever they occur, then takes the text between the last '[' and the
        /// last ']' as the attribute section. For "H[#5;Xab]" the bracket indexes are 1 and 8, and
        /// the section is "#5;Xab".
        /// </summary>
        private void InterpretMessage(string msg)
        {
            //Remove stx and ext from message
            msg = msg.Replace(Convert.ToChar(2).ToString(CultureInfo.InvariantCulture), string.Empty);
            msg = msg.Replace(Convert.ToChar(3).ToString(CultureInfo.InvariantCulture), string.Empty);

            int msgStart = msg.LastIndexOf('[');
            int msgEnd = msg.LastIndexOf(']');

            // '[' needs at least one character before it to hold the message code, and a ']' must
            // exist.
            if (msgStart <= 0 || msgEnd < 0)
            {
                throw new LiveFeedBadFormatException("Bad message string", null);
            }

            // The character before '[' must equal this subclass's code, so a frame routed to the
            // wrong type is rejected.
            if (msg[msgStart - 1] != MessageCode)
            {
                throw new LiveFeedBadFormatException("Incorrect message code", null);
            }

            string s = msg.Substring(msgStart + 1, msgEnd - msgStart - 1);
            ParseAttributes(s);
        }

        /// <summary>
        /// Reads the code without validating the rest of the frame; ' ' means no code and falls
        /// through to the factory's default case.
        /// </summary>
        private static char GetMessageCode(string messageString)
        {
            char messageCode = ' ';

            int msgStart = messageString.LastIndexOf('[');

            if (msgStart > 0)
            {
                messageCode = messageString[msgStart - 1];
            }

            return messageCode;
        }
    }
}
