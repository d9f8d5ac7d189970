using Evvofen.ObvoRa.Types;
using System;

namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A scheduled tone message.
    /// </summary>
    public class ScheduledToneMessage
    {
        /// <summary>
        /// The tone number of the scheduled tone. Omitted for silence.
        /// </summary>
        public int? ToneID { get; set; }
        /// <summary>
        /// The template number of the scheduled tone template. Omitted for silence.
        /// </summary>
        public int? TemplateID { get; set; }
        /// <summary>
        /// The status of this tone.
        /// </summary>
        public BellStatus Status { get; set; }
        /// <summary>
        /// The time this tone will play.
        /// </summary>
        public DateTime Time { get; set; }
    }
}
