/*
 * Wraps an AnnouncementMessage and converts it to and from a flat attribute string keyed by single
 * characters, with every property forwarding to the wrapped Message. The string constructor first
 * resets scalar values to defaults. It then requires '#', 'S' and 'T' and throws
 * LiveFeedMissingAttributesException when one of them is empty. It parses the optional keys and
 * turns any parse failure into LiveFeedBadFormatException that carries the original error as the
 * inner exception. MessageString writes the same keys in the same encodings, including
 * comma-separated number lists and a '|'-separated status history, and static helpers turn status
 * and type codes into labels.
 */
using Evvofen.ObvoRa.LiveFeed.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages
{
    /// <summary>
    /// Extends the <see cref="AnnouncementMessage"/> object to add functionality for working with 
    /// message strings and the historical messages API.
    /// </summary>
    public class LiveAnnouncementMessage : LiveFeedMessage<AnnouncementMessage>
    {
        #region Constructors

        /// <summary>
        /// Builds a new <see cref="LiveAnnouncementMessage"/> object 
        /// with the underlying <see cref="AnnouncementMessage"/> instantiated, 
        /// but none of the attributes of it set.
        /// </summary>
        public LiveAnnouncementMessage()
            : base()
        {
            // VisualText is set to an empty string, which is blank, so the setter does not clear
            // the visual take list.
            VisualText = "";
        }

        /// <summary>
        /// Builds a new <see cref="LiveAnnouncementMessage"/> object with the 
        /// given analog message.
        /// </summary>
        /// <param name="msg">The analog message.</param>
        public LiveAnnouncementMessage(AnnouncementMessage msg)
            : base(msg)
        {
            
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="message">The message string.</param>
        internal LiveAnnouncementMessage(string message)
            : base(message)
        {
            // These defaults are set before parsing so that any of these keys missing from the
            // string leaves a known value. Because PlaybackChannelNumber, OutTieLineNumber and
            // InTieLineNumber become 0 rather than null, a parsed message with no 'P', 'L' or 'B'
            // still gets "0" for those keys when MessageString rebuilds it.
            AnnouncementClass = 0;
            AnnouncementID = 0;
            AnnouncementType = AnnouncementType.None;
            AVIndicator = AvIndicator.None;
            InputNumber = 0;
            PlaybackChannelNumber = 0;
            ReceiverNumber = 0;
            Status = AnnouncementStatus.Active;
            OutTieLineNumber = 0;
            InTieLineNumber = 0;
            VisualText = "";

            string val;
            // Required keys are checked in the order '#', then 'S', then 'T'. The first one found
            // empty is the one reported, and 'T' is only checked after all the optional keys
            // before it have been parsed.
            val = AttValue('#');
            if (val.Length == 0)
                throw new LiveFeedMissingAttributesException("AnncID");
            try
            {
                AnnouncementID = int.Parse(val);
            }
            catch (Exception ex)
            {
                throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
            }

            val = AttValue('S');
            if (val.Length == 0)
                throw new LiveFeedMissingAttributesException("Status");
            try
            {
                // The parsed int passes through a byte cast before it becomes the enum;
                // MessageString reverses this with the same byte and int casts.
                Status = (AnnouncementStatus)(byte)int.Parse(val);
            }
            catch (Exception ex)
            {
                throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
            }

            // The existing StatusHistory list is cleared and refilled in place rather than
            // replaced, so the list object stays the same. Entries that fail to parse are dropped
            // by InterpretStatusHistoryString without an error. When 'Y' is blank, StatusHistory
            // is not touched.
            val = AttValue('Y');
            if(!string.IsNullOrWhiteSpace(val))
            {
                if (StatusHistory == null)
                    StatusHistory = new List<AnnouncementStatusChangedEvent>();

                StatusHistory.Clear();
                foreach (var item in InterpretStatusHistoryString(val))
                    StatusHistory.Add(item);
            }

            // UserGroupID, CallerID and Extension are not given defaults above, so when their keys
            // are blank they keep whatever the wrapped message already held.
            val = AttValue('U');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    UserGroupID = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('C');
            if (!string.IsNullOrWhiteSpace(val))
                CallerID = val;

            val = AttValue('X');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    Extension = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }
            
            // ZoneList is made non-null and emptied before 'Z' is read, so after construction it
            // is an empty list, never null, when 'Z' is blank. When 'Z' is present, a new list
            // replaces it. For example, "3,7,12" becomes [3, 7, 12], while "3,,7" fails on the
            // empty item and throws LiveFeedBadFormatException.
            if (ZoneList == null)
                ZoneList = new List<int>();

            ZoneList.Clear();
            val = AttValue('Z');
            if(!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    ZoneList = val.Split(',').Select(int.Parse).ToList();
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            // Lower-case 'z' is a separate key from 'Z'. It holds the requested zones and follows
            // the same rules: emptied first, then replaced if present.
            if (RequestedZoneList == null)
                RequestedZoneList = new List<int>();

            RequestedZoneList.Clear();
            val = AttValue('z');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    RequestedZoneList = val.Split(',').Select(int.Parse).ToList();
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('T');
            if (val.Length == 0)
                throw new LiveFeedMissingAttributesException("Annc Type");
            try
            {
                AnnouncementType = (AnnouncementType)(byte)int.Parse(val);
            }
            catch (Exception ex)
            {
                throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
            }

            // An empty value gives 0. This check uses IsNullOrEmpty rather than
            // IsNullOrWhiteSpace, so a whitespace-only value reaches int.Parse, fails, and is
            // reported as a bad format.
            val = AttValue('I');
            try
            {
                InputNumber = !string.IsNullOrEmpty(val) ? int.Parse(val) : 0;
            }
            catch (Exception ex)
            {
                throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
            }
            // The match is exact and case-sensitive. Only "A", "V" and "AV" map to an indicator;
            // anything else, such as "a" or "VA", gives None. These are the same three strings
            // that MessageString writes.
            val = AttValue('A');
            if (val == "A")
                AVIndicator = AvIndicator.Audio;
            else if (val == "V")
                AVIndicator = AvIndicator.Visual;
            else if (val == "AV")
                AVIndicator = AvIndicator.AudioVisual;
            else
                AVIndicator = AvIndicator.None;

            val = AttValue('O');
            if (!string.IsNullOrWhiteSpace(val))
            {
                Originator = val;
            }

            // TakeList is not emptied beforehand, unlike ZoneList, so a blank 'K' leaves it as the
            // wrapped message had it.
            val = AttValue('K');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    TakeList = val.Split(',').Select(int.Parse).ToList();
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            // Each numeric key from 'P' through 'c' is parsed only when it is non-blank; otherwise
            // it keeps the 0 set at the start of the constructor.
            val = AttValue('P');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    PlaybackChannelNumber = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('E');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    ReceiverNumber = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('L');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    OutTieLineNumber = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('B');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    InTieLineNumber = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            val = AttValue('c');
            if (!string.IsNullOrWhiteSpace(val))
            {
                try
                {
                    AnnouncementClass = int.Parse(val);
                }
                catch (Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            // ZoneGroupList, like TakeList, is only replaced when 'G' is present and is otherwise
            // left as it was.
            val = AttValue('G');
            if(!string.IsNullOrWhiteSpace(val))
            {      
                try
                {
                    ZoneGroupList = val.Split(',').Select(int.Parse).ToList();
                }
                catch(Exception ex)
                {
                    throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                }
            }

            // 'V' holds either free text or, when it starts with '#', a list of visual take
            // numbers. For example, "#4,9" gives an empty VisualText and VisualTakeList [4, 9],
            // while "Gate closed" becomes VisualText. A blank 'V' resets both the text and the
            // take list.
            val = AttValue('V');
            if (!string.IsNullOrWhiteSpace(val))
            {
                if(val[0] == '#')
                {
                    VisualText = "";
                    // Removes the leading '#'. A value of just "#" leaves an empty string, which
                    // splits into one empty item, so int.Parse fails and
                    // LiveFeedBadFormatException is thrown.
                    val = val.Substring(1, val.Length - 1);
                    try
                    {
                        VisualTakeList = val.Split(',').Select(int.Parse).ToList();
                    }
                    catch (Exception ex)
                    {
                        throw new LiveFeedBadFormatException("See the inner exception for details.", ex);
                    }
                }
                else
                {
                    // Assigning non-blank text through the setter also clears VisualTakeList, so
                    // after this branch only the text is kept.
                    VisualText = val;
                }
            }
            else
            {
                VisualText = "";
                VisualTakeList = new List<int>();
            }

        }

        #endregion

        #region Properties

        /// <inheritdoc cref="AnnouncementMessage.AnnouncementID"/>
        public int AnnouncementID
        {
            // Every property forwards to the wrapped Message, so state lives there and not in this
            // wrapper.
            get => Message.AnnouncementID;
            set => Message.AnnouncementID = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.UserGroupID"/>
        public int? UserGroupID
        {
            get => Message.UserGroupID;
            set => Message.UserGroupID = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.CallerID"/>
        public string CallerID
        {
            get => Message.CallerID;
            set => Message.CallerID = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.Extension"/>
        public int? Extension
        {
            get => Message.Extension;
            set => Message.Extension = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.Status"/>
        public AnnouncementStatus Status
        {
            get => Message.Status;
            set => Message.Status = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.StatusHistory"/>
        public List<AnnouncementStatusChangedEvent> StatusHistory
        {
            get => Message.StatusHistory;
            set => Message.StatusHistory = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.ZoneList"/>
        public List<int> ZoneList
        {
            get => Message.ZoneList;
            set => Message.ZoneList = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.RequestedZoneList"/>
        public List<int> RequestedZoneList
        {
            get => Message.RequestedZoneList;
            set => Message.RequestedZoneList = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.AnnouncementType"/>
        public AnnouncementType AnnouncementType
        {
            get => Message.AnnouncementType;
            set => Message.AnnouncementType = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.InputNumber"/>
        public int InputNumber
        {
            get => Message.InputNumber;
            set => Message.InputNumber = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.AVIndicator"/>
        public AvIndicator AVIndicator
        {
            get => Message.AVIndicator;
            set => Message.AVIndicator = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.Originator"/>
        public string Originator
        {
            get => Message.Originator;
            set => Message.Originator = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.TakeList"/>
        public List<int> TakeList
        {
            get => Message.TakeList;
            set => Message.TakeList = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.PlaybackChannelNumber"/>
        public int? PlaybackChannelNumber
        {
            get => Message.PlaybackChannelNumber;
            set => Message.PlaybackChannelNumber = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.OutTieLineNumber"/>
        public int? OutTieLineNumber
        {
            get => Message.OutTieLineNumber;
            set => Message.OutTieLineNumber = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.InTieLineNumber"/>
        public int? InTieLineNumber
        {
            get => Message.InTieLineNumber;
            set => Message.InTieLineNumber = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.ReceiverNumber"/>
        public int ReceiverNumber
        {
            get => Message.ReceiverNumber;
            set => Message.ReceiverNumber = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.AnnouncementClass"/>
        public int AnnouncementClass
        {
            get => Message.AnnouncementClass;
            set => Message.AnnouncementClass = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.ZoneGroupList"/>
        public List<int> ZoneGroupList
        {
            get => Message.ZoneGroupList;
            set => Message.ZoneGroupList = value;
        }

        /// <inheritdoc cref="AnnouncementMessage.VisualText"/>
        public string VisualText
        {
            get => Message.VisualText;
            // Setting non-blank text empties the visual take list in place, so the two visual
            // forms don't both hold data. Blank text leaves the takes as they are, and
            // MessageString then writes the takes instead.
            set
            {
                Message.VisualText = value;
                if (!string.IsNullOrWhiteSpace(value))
                    ClearVisualTakeList();
            }
        }

        /// <inheritdoc cref="AnnouncementMessage.VisualTakeList"/>
        public List<int> VisualTakeList
        {
            get => Message.VisualTakeList;
            set => Message.VisualTakeList = value;
        }
        #endregion

        #region Variables
        /// <summary>
        /// Gives a list of announcement A/V type strings, with the index position in the list 
        /// corresponding to the value of the A/V indicator.
        /// </summary>
        public static readonly string[] AnncAVStrings = { "None", "Audio", "Visual", "Audio/Visual" };
        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected override char MessageCode => 'A';

        /// <inheritdoc/>
        public override string DebugString
        {
            get
            {
                // Status, AnnouncementType and AVIndicator print by enum name. Lists appear only
                // when non-null and are joined with commas. Null nullables and null strings print
                // as an empty value after their label.
                var sb = new StringBuilder();

                sb.AppendLine(DebugDivider);

                sb.AppendLine("            ANNOUNCEMENT MESSAGE");
                sb.Append("Annc ID: ").Append(AnnouncementID).AppendLine();
                sb.Append("Status: ").Append(Status).AppendLine();
                sb.Append("Type: ").Append(AnnouncementType).AppendLine();
                sb.Append("Originator: ").AppendLine(Originator);
                if (ZoneList != null)
                    sb.Append("Zones: ").AppendLine(string.Join(",", ZoneList));
                if (RequestedZoneList != null)
                    sb.Append("Requested Zones: ").AppendLine(string.Join(",", RequestedZoneList));
                sb.Append("Input Number: ").Append(InputNumber).AppendLine();
                sb.Append("AV Indicator: ").Append(AVIndicator).AppendLine();
                if (TakeList != null)
                    sb.Append("Takes: ").AppendLine(string.Join(",", TakeList));
                sb.Append("Playback Channel: ").Append(PlaybackChannelNumber).AppendLine();
                sb.Append("Out Tieline: ").Append(OutTieLineNumber).AppendLine();
                sb.Append("In Tieline: ").Append(InTieLineNumber).AppendLine();
                sb.Append("Receiver Number: ").Append(ReceiverNumber).AppendLine();
                sb.Append("Announcement Class: ").Append(AnnouncementClass).AppendLine();
                if (ZoneGroupList != null)
                    sb.Append("Zonegroups: ").AppendLine(string.Join(",", ZoneGroupList));
                sb.Append("Visual Text: ").AppendLine(VisualText);
                if (VisualTakeList != null)
                    sb.Append("VisualTakes: ").AppendLine(string.Join(",", VisualTakeList));
                sb.Append("User Group ID: ").Append(UserGroupID).AppendLine();
                sb.Append("Caller ID: ").AppendLine(CallerID);
                sb.Append("Extension: ").Append(Extension).AppendLine();

                sb.AppendLine(DebugDivider);

                return sb.ToString();
            }
        }

        /// <summary>
        /// The time of the most recent status change in the status history.
        /// </summary>
        public DateTime MostRecentEntry
        {
            get
            {
                // Starts at DateTime.MinValue, so a null or empty history returns MinValue. For
                // entries at 09:00 and 09:05, the result is 09:05. The loop runs over a copy of
                // the list made by ToList.
                var mostRecent = DateTime.MinValue;
                if(StatusHistory != null)
                {
                    foreach(var item in StatusHistory.ToList())
                    {
                        if (item.Occurred > mostRecent)
                            mostRecent = item.Occurred;
                    }
                }

                return mostRecent;
            }
        }

        /// <summary>
        /// The time of the oldest status change in the status history.
        /// </summary>
        public DateTime OldestEntry
        {
            get
            {
                // Starts at DateTime.MaxValue, so a null or empty history returns MaxValue, the
                // opposite sentinel to MostRecentEntry. For entries at 09:00 and 09:05, the result
                // is 09:00.
                var oldest = DateTime.MaxValue;
                if (StatusHistory != null)
                {
                    foreach (var item in StatusHistory.ToList())
                    {
                        if (item.Occurred < oldest)
                            oldest = item.Occurred;
                    }
                }

                return oldest;
            }
        }

        /// <inheritdoc/>
        public override string MessageString
        {
            get
            {
                // Attributes are cleared before any are added, and base.MessageString is read only
                // after all the adds. '#', 'S' and 'T' are always written, with Status and type as
                // their numeric values.
                ClearAttributes();
                AddAttribute('#', AnnouncementID.ToString());
                AddAttribute('S', ((int)(byte)Status).ToString());
                AddAttribute('T', ((int)(byte)AnnouncementType).ToString());
                // The number lists are written only when they are non-null and contain items,
                // joined with commas, which is the form the constructor splits on.
                if (ZoneList?.Any() == true)
                    AddAttribute('Z', string.Join(",", ZoneList));
                if (RequestedZoneList?.Any() == true)
                    AddAttribute('z', string.Join(",", RequestedZoneList));
                if(InputNumber != 0)
                    AddAttribute('I', InputNumber.ToString());
                
                // The switch writes the same "A", "AV" and "V" strings that the constructor
                // recognises; None writes no 'A' key.
                if (AVIndicator != AvIndicator.None)
                {
                    switch (AVIndicator)
                    {
                        case AvIndicator.Audio:
                            AddAttribute('A', "A");
                            break;
                        case AvIndicator.AudioVisual:
                            AddAttribute('A', "AV");
                            break;
                        case AvIndicator.Visual:
                            AddAttribute('A', "V");
                            break;
                    }
                }

                if (TakeList?.Any() == true)
                    AddAttribute('K', string.Join(",", TakeList));

                // These three are written whenever they are non-null, including 0. 'E' and 'c'
                // below are skipped when 0, because 0 is their default.
                if (PlaybackChannelNumber != null)
                    AddAttribute('P', PlaybackChannelNumber.ToString());

                if (OutTieLineNumber != null)
                    AddAttribute('L', OutTieLineNumber.ToString());

                if (InTieLineNumber != null)
                    AddAttribute('B', InTieLineNumber.ToString());

                if (ReceiverNumber != 0)
                    AddAttribute('E', ReceiverNumber.ToString());

                if (AnnouncementClass != 0)
                    AddAttribute('c', AnnouncementClass.ToString());

                if (ZoneGroupList?.Any() == true)
                    AddAttribute('G', string.Join(",", ZoneGroupList));

                // Text takes priority over takes. A null VisualText compares as false here, so it
                // falls through to the take list. Any non-empty text is written, even whitespace,
                // although the constructor treats a whitespace-only 'V' as blank.
                if (VisualText?.Length > 0)
                {
                    AddAttribute('V', VisualText);
                }
                else if (VisualTakeList?.Any() == true)
                {
                    // The '#' prefix marks the value as a take list. For example, takes [4, 9] are
                    // written as "#4,9", which the constructor reads back into VisualTakeList.
                    AddAttribute('V', '#' + string.Join(",", VisualTakeList));
                }

                // 'Y' is written whenever the history is non-null, so an empty history produces an
                // empty value.
                if (StatusHistory != null)
                    AddAttribute('Y', BuildStatusHistoryString(StatusHistory));

                // These four keys are added without any check. A null UserGroupID or Extension
                // becomes an empty string through Nullable ToString, and a null CallerID or
                // Originator is passed to AddAttribute as null.
                AddAttribute('U', UserGroupID.ToString());
                AddAttribute('C', CallerID);
                AddAttribute('X', Extension.ToString());

                AddAttribute('O', Originator);

                return base.MessageString;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Given a status code, return its string representation.
        /// </summary>
        /// <param name="status">The status code.</param>
        /// <returns>The string representation of the status code.</returns>
        public static string GetAnncStatusString(int status)
        {
            // Maps the numeric status codes to labels. Values 0 to 15 and 255 have names, and any
            // other value falls to the default, so 16 gives "Unknown (16)".
            switch (status)
            {
                case 0:
                    return "Active";
                case 1:
                    return "Busy";
                case 2:
                    return "Ready";
                case 3:
                    return "Dying";
                case 4:
                    return "Inactive";
                case 5:
                    return "Finished";
                case 6:
                    return "Killed";
                case 7:
                    return "Active Chime";
                case 8:
                    return "Ready Chime";
                case 9:
                    return "TTS Waiting";
                case 10:
                    return "Requesting Remote Systems";
                case 11:
                    return "Request RTP Stop";
                case 12:
                    return "Finished Requesting Remote Systems";
                case 13:
                    return "Routing Dante";
                case 14:
                    return "Unrouting Dante";
                case 15:
                    return "Routing Dante Chime";
                case 255:
                    return "Gone";
                default:
                    return $"Unknown ({status})";
            }
        }

        /// <summary>
        /// Given a message type code, return its string representation.
        /// </summary>
        /// <param name="type">The type code.</param>
        /// <returns>The string representation of the type code.</returns>
        public static string GetAnncTypeString(int type)
        {
            // Maps the numeric type codes to labels. The value 19 is not listed, so it returns
            // "Unknown (19)", as does any value above 21.
            switch (type)
            {
                case 0:
                    return "None";
                case 1:
                    return "Live";
                case 2:
                    return "Live or Delayed";
                case 3:
                    return "Delayed";
                case 4:
                    return "Prerecorded";
                case 5:
                    return "Record Take";
                case 6:
                    return "Time Talker";
                case 7:
                    return "AAS Manager";
                case 8:
                    return "T-CAS Prerecorded";
                case 9:
                    return "T-CAS Live";
                case 10:
                    return "Intercom";
                case 11:
                    return "Monitor";
                case 12:
                    return "Mute";
                case 13:
                    return "TTS";
                case 14:
                    return "SMS";
                case 15:
                    return "Event";
                case 16:
                    return "Security";
                case 17:
                    return "Combined Live";
                case 18:
                    return "Combined Prerecorded";
                case 20:
                    return "Combined Delayed";
                case 21:
                    return "Stop Announcement";
                default:
                    return $"Unknown ({type})";
            }
        }

        /// <summary>
        /// Each entry is written as the numeric status, then '=', then the time formatted with the
        /// invariant culture, and the entries are joined with '|'. InterpretStatusHistoryString
        /// splits on those same two characters. The invariant general format stops at whole
        /// seconds, so fractions of a second are not kept.
        /// </summary>
        private static string BuildStatusHistoryString(IEnumerable<AnnouncementStatusChangedEvent> history)
        {
            return string.Join("|", history.Select(h => $"{(int)(byte)h.Status}={h.Occurred.ToString(System.Globalization.CultureInfo.InvariantCulture)}"));
        }

        /// <summary>
        /// Splits on '|' and then on '='. Any item that fails is skipped without an error, whether
        /// it has no '=', has a non-numeric status or has an unparseable time. For example,
        /// "2=&lt;time&gt;|junk" yields one event. The result is a new list, never null, and is
        /// empty when no item parses.
        /// </summary>
        private static IEnumerable<AnnouncementStatusChangedEvent> InterpretStatusHistoryString(string s)
        {
            var ret = new List<AnnouncementStatusChangedEvent>();
            var items = s.Split('|');
            foreach (var item in items)
            {
                try
                {
                    var status = int.Parse(item.Split('=')[0]);
                    var date = DateTime.Parse(item.Split('=')[1], System.Globalization.CultureInfo.InvariantCulture);
                    ret.Add(new AnnouncementStatusChangedEvent()
                    {
                        Status = (AnnouncementStatus)(byte)status,
                        Occurred = date
                    });
                }
                catch { }
            }

            return ret;
        }

        /// <summary>
        /// Clear all takes in the take list.
        /// </summary>
        public void ClearTakes()
        {
            // Does nothing when TakeList is null; otherwise it empties the existing list in place.
            TakeList?.Clear();
        }

        /// <summary>
        /// Adds the specified take to the list of takes of this announcement.
        /// </summary>
        /// <param name="takeNumber">The take number to add.</param>
        public void AddTake(int takeNumber)
        {
            // Creates the list on first use. Duplicate take numbers are allowed and are kept in
            // the order they were added.
            TakeList ??= new List<int>();
            TakeList.Add(takeNumber);
        }

        /// <summary>
        /// Clear the zone group list.
        /// </summary>
        public void ClearZoneGroups()
        {
            ZoneGroupList?.Clear();
        }

        /// <summary>
        /// Adds the specified zone group to the list of zone groups for this announcement.
        /// </summary>
        /// <param name="zoneGroupNo">The zone group number to add.</param>
        public void AddZoneGroup(int zoneGroupNo)
        {
            // Unlike AddTake, this skips a zone group number that is already present, so each
            // group appears only once.
            ZoneGroupList ??= new List<int>();
            if (!ZoneGroupList.Contains(zoneGroupNo))
                ZoneGroupList.Add(zoneGroupNo);
        }

        /// <summary>
        /// Clear the visual take list.
        /// </summary>
        public void ClearVisualTakeList()
        {
            // Does nothing when the list is null. The VisualText setter calls this method whenever
            // non-blank text is assigned.
            VisualTakeList?.Clear();
        }

        /// <summary>
        /// Adds the specified take to the list of visual takes of this announcement.
        /// </summary>
        /// <param name="visualTakeNo">The take number to add.</param>
        public void AddVisualTake(int visualTakeNo)
        {
            // Creates the list on first use and allows duplicates. It does not clear VisualText,
            // so if text is set, MessageString still writes the text instead of these takes.
            VisualTakeList ??= new List<int>();
            VisualTakeList.Add(visualTakeNo);
        }
        #endregion
    }
}
