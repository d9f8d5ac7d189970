/*
 * Represents one announcement as a live-feed message and converts it both ways between typed
 * properties and the attribute string handled by the base LiveFeedMessage. The parsing constructor
 * reads each attribute by its one-character key through AttValue. It requires '#', 'S' and 'T',
 * treats the rest as optional, and wraps every numeric parse failure in
 * LiveFeedBadFormatException. MessageString does the reverse: it clears the attribute set, re-adds
 * each field under the same key, and lets the base class assemble the text. Status history travels
 * as one packed attribute that a pair of private helpers build and split, and two static lookups
 * turn raw status and type bytes into display names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class LiveAnnouncementMessage : LiveFeedMessage
    {
        /// <summary>
        /// Carried as its byte number in the 'T' attribute. The value 19 has no member, so a parsed
        /// 19 keeps its number, prints as the number in DebugString and maps to "Unknown (19)" in
        /// GetAnncTypeString.
        /// </summary>
        public enum LiveFeed_AnncType : byte
        {
            atNone = 0,
            atLive = 1,
            atLiveOrDelayed = 2,
            atDelayed = 3,
            atPrerecorded = 4,
            atRecord = 5,
            atTimeTalker = 6,
            atAASMan = 7,
            atTCASPrerecorded = 8,
            atTCASLive = 9,
            atIntercom = 10,
            atMonitor = 11,
            atMute = 12,
            atTTS = 13,
            atSMS = 14,
            atEvent = 15,
            atSecurity = 16,
            atCombinedLive = 17,
            atCombinedPrerecorded = 18,
            atCombinedDelayed = 20,
            atStopAnnc = 21
        }

        /// <summary>
        /// Sent as its byte number under 'S' and inside each status-history entry. Values 16 to 254
        /// have no name, yet any byte from 0 to 255 parses, so Status can hold a value with no
        /// member.
        /// </summary>
        public enum LiveFeed_AnnouncementStatus : byte
        {
            asActive = 0,
            asBusy = 1,
            asReady = 2,
            asDying = 3,
            asInactive = 4,
            asFinished = 5,
            asKilled = 6,
            asActiveChime = 7,
            asReadychime = 8,
            asTTSWaiting = 9,
            asRequestRemote = 10,
            asRequestRtpStop = 11,
            asRequestRemoteEnd = 12,
            asRoutingDante = 13,
            asUnroutingDante = 14,
            asRoutingDanteChime = 15,
            asGone = 255
        }

        /// <summary>
        /// Unlike the other two enums, this one is not sent as a number: the 'A' attribute carries
        /// the letters "A", "V" or "AV", and avNone is expressed by leaving the attribute out.
        /// </summary>
        public enum LiveFeed_AVIndicator : int
        {
            avNone = 0,
            avAudio = 1,
            avVisual = 2,
            avAudioVisual = 3
        }

        /// <summary>
        /// Indexed by the numeric value of LiveFeed_AVIndicator, so (int)avAudioVisual, which is 3,
        /// gives "Audio/Visual"; a new member needs a matching entry at the same position.
        /// </summary>
        public static readonly string[] AnncAVStrings = { "None", "Audio", "Visual", "Audio/Visual" };


        /// <summary>
        /// Backing field for VisualText, whose setter also empties visualTakeList when given
        /// non-blank text.
        /// </summary>
        private string visualText;

        /// <summary>
        /// Takes read from 'K'. The field is readonly, yet the parsing constructor may replace the
        /// whole list, after which TakeList returns that new instance.
        /// </summary>
        private readonly List<UInt16> takeList = new List<UInt16>();
        private readonly List<UInt16> visualTakeList = new List<UInt16>();
        /// <summary>
        /// Settable, so callers can swap in their own list; MessageString skips the 'Z' attribute
        /// when the list is null or empty.
        /// </summary>
        public List<UInt16> ZoneList { get; set; } = new List<ushort>();
        /// <summary>
        /// Kept apart from ZoneList and sent under lowercase 'z', with the same null and empty
        /// handling as ZoneList.
        /// </summary>
        public List<UInt16> RequestedZoneList { get; set; } = new List<ushort>();
        /// <summary>
        /// Zone groups under 'G'. AddZoneGroup keeps entries unique, while the parsing constructor
        /// takes the 'G' list as given, duplicates included.
        /// </summary>
        public List<UInt16> ZoneGroupList { get; set; } = new List<ushort>();

        /// <summary>
        /// Pairs of status and time, exposed by reference through StatusHistory and packed into the
        /// single 'Y' attribute.
        /// </summary>
        private readonly List<Tuple<LiveFeed_AnnouncementStatus, DateTime>> statusHistory = new List<Tuple<LiveFeed_AnnouncementStatus, DateTime>>();

        /// <summary>
        /// Builds an empty message to fill in and send. PlaybackChannelNumber and the two tie-line
        /// numbers stay null here, so MessageString leaves their attributes out.
        /// </summary>
        public LiveAnnouncementMessage()
        {
            VisualText = "";
        }

        /// <summary>
        /// base(message) runs before this body. The body first resets fields to defaults, then
        /// reads attributes one key at a time; any exception ends construction, so no partly read
        /// message is returned.
        /// </summary>
        internal LiveAnnouncementMessage(string message)
            : base(message)
        {
            AnnouncementClass = 0;
            AnnouncementID = 0;
            AnnouncementType = LiveFeed_AnncType.atNone;
            AVIndicator = LiveFeed_AVIndicator.avNone;
            InputNumber = 0;
            // These nullable bytes are set to 0 rather than left null, so a parsed message keeps 0
            // when the attribute is absent, and MessageString then writes them as "0".
            PlaybackChannelNumber = 0;
            ReceiverNumber = 0;
            Status = LiveFeed_AnnouncementStatus.asActive;
            OutTieLineNumber = 0;
            InTieLineNumber = 0;
            VisualText = "";

            // '#' is required. An empty value means the attribute is absent and raises
            // LiveFeedMissingAttributesException. A value that is present but non-numeric or out
            // of range, such as "70000", fails UInt16.Parse and is rethrown as
            // LiveFeedBadFormatException.
            string s = AttValue('#');
            if (s == "")
                throw (new LiveFeedMissingAttributesException());
            try
            {
                AnnouncementID = UInt16.Parse(s);
            }
            catch (Exception e)
            {
                throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
            }

            s = AttValue('S');
            if (s == "")
                throw (new LiveFeedMissingAttributesException());
            try
            {
                // Any byte parses, including values with no enum member; "300" overflows byte and
                // becomes a format error.
                Status = (LiveFeed_AnnouncementStatus)byte.Parse(s);
            }
            catch (Exception e)
            {
                throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
            }

            // History is optional, and segments that fail to parse are dropped by
            // InterpretStatusHistoryString rather than rejecting the message.
            s = AttValue('Y');
            if (!string.IsNullOrWhiteSpace(s))
            {
                // Clears and copies in place because statusHistory is readonly and cannot be
                // reassigned.
                statusHistory.Clear();
                foreach (var thing in InterpretStatusHistoryString(s))
                    statusHistory.Add(thing);
            }

            // UserGroupID stays null when 'U' is absent or blank, and a null nullable turns into
            // an empty string when MessageString calls ToString on it.
            s = AttValue('U');
            if (!String.IsNullOrWhiteSpace(s))
            {
                try
                {
                    UserGroupID = UInt16.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('C');
            if (!String.IsNullOrWhiteSpace(s))
            {
                CallerID = s;
            }

            // Extension follows the same rule as UserGroupID: it stays null unless 'X' holds a
            // number that fits an int.
            s = AttValue('X');
            if (!String.IsNullOrWhiteSpace(s))
            {
                try
                {
                    Extension = int.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }
            // For example, "1,2,3" gives [1,2,3], while an empty piece as in "1,,3" fails
            // UInt16.Parse and rejects the whole message.
            ZoneList.Clear();
            s = AttValue('Z');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    // Assigns a new list, replacing the instance cleared above rather than filling
                    // it.
                    ZoneList = s.Split(',').Select(UInt16.Parse).ToList();
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            RequestedZoneList.Clear();
            s = AttValue('z');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    RequestedZoneList = s.Split(',').Select(UInt16.Parse).ToList();
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            // 'T' is required, with the same missing-versus-bad-format split as '#'.
            s = AttValue('T');
            if (s == "")
                throw (new LiveFeedMissingAttributesException());
            try
            {
                AnnouncementType = (LiveFeed_AnncType)byte.Parse(s);
            }
            catch (Exception e)
            {
                throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
            }

            // Optional, but checked against the empty string only, so a value of just spaces
            // reaches Parse and fails. A missing 'I' gives 0, which matches MessageString leaving
            // out a zero InputNumber.
            s = AttValue('I');
            try
            {
                InputNumber = s != string.Empty ? UInt16.Parse(s) : (UInt16)0;
            }
            catch (Exception e)
            {
                throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
            }

            // Matching is exact and case-sensitive, so "a", "VA" or a missing attribute all give
            // avNone.
            s = AttValue('A');
            switch (s)
            {
                case "A":
                    AVIndicator = LiveFeed_AVIndicator.avAudio;
                    break;
                case "V":
                    AVIndicator = LiveFeed_AVIndicator.avVisual;
                    break;
                case "AV":
                    AVIndicator = LiveFeed_AVIndicator.avAudioVisual;
                    break;
                default:
                    AVIndicator = LiveFeed_AVIndicator.avNone;
                    break;
            }

            s = AttValue('O');
            if (!string.IsNullOrWhiteSpace(s))
            {
                Originator = s;
            }

            // Unlike the zone lists, takeList is not cleared first; it is replaced only when 'K'
            // holds a value, otherwise the empty list from the field initializer remains.
            s = AttValue('K');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    takeList = s.Split(',').Select(UInt16.Parse).ToList();
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            // This byte field, 'E', 'L', 'B' and 'c' below follow one pattern: each keeps the 0
            // set above when blank, and otherwise parses into 0 to 255, with "256" overflowing and
            // reported as a format error.
            s = AttValue('P');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    PlaybackChannelNumber = byte.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('E');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    ReceiverNumber = byte.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('L');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    OutTieLineNumber = Byte.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('B');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    InTieLineNumber = byte.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('c');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    AnnouncementClass = byte.Parse(s);
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }

            s = AttValue('G');
            if (!string.IsNullOrWhiteSpace(s))
            {
                try
                {
                    ZoneGroupList = s.Split(',').Select(UInt16.Parse).ToList();
                }
                catch (Exception e)
                {
                    throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                }
            }
            // 'V' carries either free text or, when it starts with '#', a comma list of visual
            // take numbers. For example, "#4,7" gives takes [4,7] and empty text, while "Welcome"
            // becomes VisualText.
            s = AttValue('V');
            if (!string.IsNullOrWhiteSpace(s))
            {
                if (s[0] == '#')
                {
                    // Setting empty text does not trigger the setter's clearing, so it does not
                    // disturb the take list assigned next.
                    VisualText = "";
                    // Drops the leading '#'. A bare "#" leaves an empty string, which fails to
                    // parse and is reported as a format error.
                    s = s.Substring(1, s.Length - 1);
                    try
                    {
                        visualTakeList = s.Split(',').Select(UInt16.Parse).ToList();
                    }
                    catch (Exception e)
                    {
                        throw (new LiveFeedBadFormatException("See the inner exception for details.", e));
                    }
                }
                else
                {
                    // The setter empties visualTakeList, keeping text and takes exclusive. The
                    // return ends the constructor early, which skips nothing because 'V' is the
                    // last attribute read.
                    VisualText = s;
                    return;
                }
            }
            else
            {
                // With no 'V', both text and takes are reset, so MessageString writes no 'V' for
                // this message.
                VisualText = "";
                visualTakeList = new List<UInt16>();
            }

        }

        public UInt16 AnnouncementID { get; set; }
        /// <summary>
        /// Null when not supplied; DebugString and MessageString then show it as empty.
        /// </summary>
        public UInt16? UserGroupID { get; set; }
        public string CallerID { get; set; }
        public int? Extension { get; set; }
        public LiveFeed_AnnouncementStatus Status { get; set; }

        /// <summary>
        /// Returns the live list, not a copy, so entries a caller adds are sent by the next
        /// MessageString read.
        /// </summary>
        public List<Tuple<LiveFeed_AnnouncementStatus, DateTime>> StatusHistory
        {
            get { return statusHistory; }
        }

        public LiveFeed_AnncType AnnouncementType { get; set; }
        public UInt16 InputNumber { get; set; }
        public LiveFeed_AVIndicator AVIndicator { get; set; }
        public string Originator { get; set; }

        /// <summary>
        /// Also the live list; AddTake and ClearTakes act on the same instance.
        /// </summary>
        public List<UInt16> TakeList
        {
            get { return takeList; }
        }

        /// <summary>
        /// Null means MessageString omits the attribute, while 0 is written as "0".
        /// </summary>
        public byte? PlaybackChannelNumber { get; set; }
        public byte? OutTieLineNumber { get; set; }
        public byte? InTieLineNumber { get; set; }
        /// <summary>
        /// ReceiverNumber and AnnouncementClass are not nullable, so 0 stands for absent and is
        /// left out of MessageString.
        /// </summary>
        public byte ReceiverNumber { get; set; }
        public Byte AnnouncementClass { get; set; }

        /// <summary>
        /// Setting non-blank text empties visualTakeList. Setting "", null or whitespace leaves the
        /// takes intact.
        /// </summary>
        public string VisualText
        {
            get
            {
                return visualText;
            }

            set
            {
                visualText = value;
                if (!String.IsNullOrWhiteSpace(value)) ClearVisualTakeList();
            }
        }

        public List<UInt16> VisualTakeList
        {
            get { return visualTakeList; }
        }


        protected override char MessageCode
        {
            get
            {
                return 'A';
            }
        }

        /// <summary>
        /// Multi-line dump for logs. Enums print by member name, or by number when the value has no
        /// member.
        /// </summary>
        public override string DebugString
        {
            get
            {
                var outStr = new StringBuilder();
                outStr.AppendLine(DebugDivider);
                outStr.AppendLine("            ANNOUNCEMENT MESSAGE");
                outStr.AppendLine(string.Format("Annc ID: {0}", AnnouncementID));
                outStr.AppendLine(string.Format("Status: {0}", Status));
                outStr.AppendLine(string.Format("Type: {0}", AnnouncementType));
                outStr.AppendLine("Originator: " + Originator);
                outStr.AppendLine("Zones: " + string.Join(",", ZoneList));
                outStr.AppendLine("Requested Zones: " + string.Join(",", RequestedZoneList));
                outStr.AppendLine(string.Format("Input Number: {0}", InputNumber));
                outStr.AppendLine(string.Format("AV Indicator: {0}", AVIndicator));
                outStr.AppendLine("Takes: " + string.Join(",", TakeList));
                outStr.AppendLine(string.Format("Playback Channel: {0}", PlaybackChannelNumber));
                outStr.AppendLine(string.Format("Out Tieline: {0}", OutTieLineNumber));
                outStr.AppendLine(string.Format("In Tieline: {0}", InTieLineNumber));
                outStr.AppendLine(string.Format("Receiver Number: {0}", ReceiverNumber));
                outStr.AppendLine(string.Format("Announcement Class: {0}", AnnouncementClass));
                outStr.AppendLine("Zonegroups: " + string.Join(",", ZoneGroupList));
                outStr.AppendLine("Visual Text: " + VisualText);
                outStr.AppendLine("VisualTakes: " + string.Join(",", VisualTakeList));

                outStr.AppendLine(string.Format("User Group ID: {0}", UserGroupID));
                outStr.AppendLine("Caller ID: " + CallerID);
                outStr.AppendLine(string.Format("Extension: {0}", Extension));
                outStr.AppendLine(DebugDivider);
                return outStr.ToString();
            }
        }

        /// <summary>
        /// Scans the history for its latest time. With no entries it returns DateTime.MinValue,
        /// which callers can test for as "none".
        /// </summary>
        public DateTime MostRecentEntry
        {
            get
            {
                var entry = DateTime.MinValue;
                if (StatusHistory != null)
                {
                    // ToList takes a snapshot so the loop runs over a copy of the history.
                    foreach (var time in StatusHistory.ToList())
                    {
                        if (time.Item2 > entry)
                            entry = time.Item2;
                    }
                }
                return entry;
            }
        }

        /// <summary>
        /// Mirror of MostRecentEntry: returns the earliest time, or DateTime.MaxValue when the
        /// history is empty.
        /// </summary>
        public DateTime OldestEntry
        {
            get
            {
                var entry = DateTime.MaxValue;
                if (StatusHistory != null)
                {
                    foreach (var time in StatusHistory.ToList())
                    {
                        if (time.Item2 < entry)
                            entry = time.Item2;
                    }
                }
                return entry;
            }
        }

        /// <summary>
        /// Gets the MessageBean string.
        /// </summary>
        public override string MessageString
        {
            // Each read rebuilds from scratch. ClearAttributes drops what an earlier read added,
            // then each field is re-added under the key the parsing constructor reads for it.
            get
            {
                ClearAttributes();
                AddAttribute('#', AnnouncementID.ToString());
                AddAttribute('S', ((byte)Status).ToString());
                AddAttribute('T', ((byte)AnnouncementType).ToString());
                if  (ZoneList?.Any() == true)
                    AddAttribute('Z', string.Join(",", ZoneList));
                if (RequestedZoneList?.Any() == true)
                    AddAttribute('z', string.Join(",", RequestedZoneList));
                // Zero is left out because the parser reads a missing 'I' as 0.
                if (InputNumber != 0) AddAttribute('I', InputNumber.ToString());
                // avNone writes nothing, which the parser maps back to avNone.
                if (AVIndicator != LiveFeed_AVIndicator.avNone)
                    switch (AVIndicator)
                    {
                        case LiveFeed_AVIndicator.avAudio:
                            AddAttribute('A', "A");
                            break;
                        case LiveFeed_AVIndicator.avAudioVisual:
                            AddAttribute('A', "AV");
                            break;
                        case LiveFeed_AVIndicator.avVisual:
                            AddAttribute('A', "V");
                            break;
                    }
                if (takeList != null && takeList.Any()) AddAttribute('K', string.Join(",", takeList));
                if (PlaybackChannelNumber.HasValue) AddAttribute('P', PlaybackChannelNumber.ToString());
                if (OutTieLineNumber.HasValue) AddAttribute('L', OutTieLineNumber.ToString());
                if (InTieLineNumber.HasValue) AddAttribute('B', InTieLineNumber.ToString());
                if (ReceiverNumber != 0) AddAttribute('E', ReceiverNumber.ToString());
                if (AnnouncementClass != 0) AddAttribute('c', AnnouncementClass.ToString());
                if (ZoneGroupList != null && ZoneGroupList.Any()) AddAttribute('G', String.Join(",", ZoneGroupList));
                // Text takes precedence over visual takes. Takes are sent as "#" plus the list, so
                // [4,7] becomes "#4,7", the form the constructor recognises.
                if (VisualText != "")
                {
                    AddAttribute('V', VisualText);
                }
                else if (visualTakeList != null && visualTakeList.Any())
                {
                    AddAttribute('V', "#" + String.Join(",", visualTakeList));
                }
                // 'Y' and the attributes after it are added on every read, even when empty or
                // null; an empty history gives an empty string.
                AddAttribute('Y', BuildStatusHistoryString(StatusHistory));

                AddAttribute('U', UserGroupID.ToString());
                AddAttribute('C', CallerID);
                AddAttribute('X', Extension.ToString());
                AddAttribute('O', Originator);
                return base.MessageString;
            }
        }

        /// <summary>
        /// Takes a raw byte so that values with no enum member still produce text, e.g. 20 gives
        /// "Unknown (20)".
        /// </summary>
        public static string GetAnncStatusString(byte status)
        {
            switch (status)
            {
                case (byte)LiveFeed_AnnouncementStatus.asActive:
                    return "Active";
                case (byte)LiveFeed_AnnouncementStatus.asBusy:
                    return "Busy";
                case (byte)LiveFeed_AnnouncementStatus.asReady:
                    return "Ready";
                case (byte)LiveFeed_AnnouncementStatus.asDying:
                    return "Dying";
                case (byte)LiveFeed_AnnouncementStatus.asInactive:
                    return "Inactive";
                case (byte)LiveFeed_AnnouncementStatus.asFinished:
                    return "Finished";
                case (byte)LiveFeed_AnnouncementStatus.asKilled:
                    return "Killed";
                case (byte)LiveFeed_AnnouncementStatus.asActiveChime:
                    return "Active Chime";
                case (byte)LiveFeed_AnnouncementStatus.asReadychime:
                    return "Ready Chime";
                case (byte)LiveFeed_AnnouncementStatus.asTTSWaiting:
                    return "TTS Waiting";
                case (byte)LiveFeed_AnnouncementStatus.asRequestRemote:
                    return "Requesting Remote Systems";
                case (byte)LiveFeed_AnnouncementStatus.asRequestRtpStop:
                    return "Request RTP Stop";
                case (byte)LiveFeed_AnnouncementStatus.asRequestRemoteEnd:
                    return "Finished Requesting Remote Systems";
                case (byte)LiveFeed_AnnouncementStatus.asRoutingDante:
                    return "Routing Dante";
                case (byte)LiveFeed_AnnouncementStatus.asUnroutingDante:
                    return "Unrouting Dante";
                case (byte)LiveFeed_AnnouncementStatus.asRoutingDanteChime:
                    return "Routing Dante Chime";
                case (byte)LiveFeed_AnnouncementStatus.asGone:
                    return "Gone";
                default:
                    return String.Format("Unknown ({0})", status);
            }
        }

        /// <summary>
        /// Works like GetAnncStatusString, but for types; 19 has no member and gives "Unknown
        /// (19)".
        /// </summary>
        public static string GetAnncTypeString(byte type)
        {
            switch (type)
            {
                case (byte)LiveFeed_AnncType.atNone:
                    return "None";
                case (byte)LiveFeed_AnncType.atLive:
                    return "Live";
                case (byte)LiveFeed_AnncType.atLiveOrDelayed:
                    return "Live or Delayed";
                case (byte)LiveFeed_AnncType.atDelayed:
                    return "Delayed";
                case (byte)LiveFeed_AnncType.atPrerecorded:
                    return "Prerecorded";
                case (byte)LiveFeed_AnncType.atRecord:
                    return "Record Take";
                case (byte)LiveFeed_AnncType.atTimeTalker:
                    return "Time Talker";
                case (byte)LiveFeed_AnncType.atAASMan:
                    return "AAS Manager";
                case (byte)LiveFeed_AnncType.atTCASPrerecorded:
                    return "T-CAS Prerecorded";
                case (byte)LiveFeed_AnncType.atTCASLive:
                    return "T-CAS Live";
                case (byte)LiveFeed_AnncType.atIntercom:
                    return "Intercom";
                case (byte)LiveFeed_AnncType.atMonitor:
                    return "Monitor";
                case (byte)LiveFeed_AnncType.atMute:
                    return "Mute";
                case (byte)LiveFeed_AnncType.atTTS:
                    return "TTS";
                case (byte)LiveFeed_AnncType.atSMS:
                    return "SMS";
                case (byte)LiveFeed_AnncType.atEvent:
                    return "Event";
                case (byte)LiveFeed_AnncType.atSecurity:
                    return "Security";
                case (byte)LiveFeed_AnncType.atCombinedLive:
                    return "Combined Live";
                case (byte)LiveFeed_AnncType.atCombinedPrerecorded:
                    return "Combined Prerecorded";
                case (byte)LiveFeed_AnncType.atCombinedDelayed:
                    return "Combined Delayed";
                case (byte)LiveFeed_AnncType.atStopAnnc:
                    return "Stop Announcement";
                default:
                    return string.Format("Unknown ({0})", type);
            }
        }

        /// <summary>
        /// Packs the history as "status=time" pairs joined by '|', e.g. two entries give
        /// "0=&lt;time&gt;|5=&lt;time&gt;". The invariant culture lets InterpretStatusHistoryString
        /// read the time back regardless of machine settings, but its general format keeps whole
        /// seconds only.
        /// </summary>
        private static string BuildStatusHistoryString(IEnumerable<Tuple<LiveFeed_AnnouncementStatus, DateTime>> history)
        {
            return string.Join("|", history.Select(h => string.Format("{0}={1}", (byte)h.Item1, h.Item2.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Splits on '|', then on '='. A segment that lacks '=', has a non-numeric status or holds
        /// an unreadable time throws inside the try and is skipped, so a partly damaged string
        /// still yields its good entries.
        /// </summary>
        private static IEnumerable<Tuple<LiveFeed_AnnouncementStatus, DateTime>> InterpretStatusHistoryString(string s)
        {
            var list = new List<Tuple<LiveFeed_AnnouncementStatus, DateTime>>();
            foreach (var segment in s.Split('|'))
            {
                try
                {
                    var num = int.Parse(segment.Split('=')[0]);
                    var time = DateTime.Parse(segment.Split('=')[1], CultureInfo.InvariantCulture);
                    list.Add(new Tuple<LiveFeed_AnnouncementStatus, DateTime>((LiveFeed_AnnouncementStatus)(byte)num, time));
                }
                catch { }
            }
            return list;
        }

        /// <summary>
        /// clears the take list.
        /// </summary>
        public void ClearTakes()
        {
            takeList.Clear();
        }

        /// <summary>
        /// Adds a take to the takelist
        /// </summary>
        /// <param name="takeNumber">
        /// take Number to be added
        /// </param>
        public void AddTake(UInt16 takeNumber)
        {
            // No duplicate check, unlike AddZoneGroup, so the same take can appear more than once.
            takeList.Add(takeNumber);
        }

        /// <summary>
        /// clears the ZoneGroup list.
        /// </summary>
        public void ClearZoneGroups()
        {
            ZoneGroupList.Clear();
        }

        /// <summary>
        /// Adds a zone group to the zone group list
        /// </summary>
        /// <param name="zoneGroupNo">
        /// The zone group number.
        /// </param>
        public void AddZoneGroup(UInt16 zoneGroupNo)
        {
            // The Contains check keeps zone group numbers unique.
            if (!ZoneGroupList.Contains(zoneGroupNo))
            {
                ZoneGroupList.Add(zoneGroupNo);
            }
        }

        /// <summary>
        /// clears the Visual Take list.
        /// </summary>
        public void ClearVisualTakeList()
        {
            // Also called by the VisualText setter whenever non-blank text is assigned.
            visualTakeList.Clear();
        }

        /// <summary>
        /// Adds a visual take to the visual take list
        /// </summary>
        /// <param name="visualTakeNo">
        /// The taken number
        /// </param>
        public void AddVisualTake(UInt16 visualTakeNo)
        {
            // Does not clear VisualText, so if text is already set, MessageString sends the text
            // and leaves these takes unsent.
            visualTakeList.Add(visualTakeNo);
        }
    }
}
