/*
 * Describes an announcement as exchanged with the live feed service: identifiers, status and type,
 * routing numbers, zone and take lists, and a history of status changes. Every list property
 * starts as an empty list, so a new instance can be filled without null checks. Each StatusHistory
 * entry pairs a status with the time it occurred.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    public class AnnouncementMessage
    {
        #region Public Properties

        public int AnnouncementID { get; set; }

        public int? UserGroupID { get; set; }

        public string CallerID { get; set; }

        public int? Extension { get; set; }

        public AnnouncementStatus Status { get; set; }

        public AnnouncementType AnnouncementType { get; set; }

        public int InputNumber { get; set; }

        public AvIndicator AVIndicator { get; set; }

        public string Originator { get; set; }

        public int? PlaybackChannelNumber { get; set; }

        public int? OutTieLineNumber { get; set; }

        public int? InTieLineNumber { get; set; }

        public int ReceiverNumber { get; set; }

        /// <summary>
        /// The initializers run only on construction, so a caller or deserializer can still replace
        /// any of these lists with null through the setter.
        /// </summary>
        public List<int> ZoneList { get; set; } = new List<int>();

        public List<int> RequestedZoneList { get; set; } = new List<int>();

        public List<int> TakeList { get; set; } = new List<int>();

        public int AnnouncementClass { get; set; }

        public List<int> ZoneGroupList { get; set; } = new List<int>();

        public List<int> VisualTakeList { get; set; } = new List<int>();

        public string VisualText { get; set; }

        public List<AnnouncementStatusChangedEvent> StatusHistory { get; set; } = new List<AnnouncementStatusChangedEvent>();

        #endregion Public Properties
    }

    public class AnnouncementStatusChangedEvent
    {
        #region Public Properties

        public AnnouncementStatus Status { get; set; }

        /// <summary>
        /// Nothing here normalizes the DateTime kind or time zone; they are whatever the sender or
        /// deserializer produced.
        /// </summary>
        public DateTime Occurred { get; set; }

        #endregion Public Properties
    }
}
