namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// An event activity message.
    /// </summary>
    public class EventActivityMessage
    {
        /// <summary>
        /// The event ID.
        /// </summary>
        public int EventId { get; set; }
        /// <summary>
        /// Either Given or Withdrawn.
        /// </summary>
        public string EventState { get; set; }

        /// <summary>
        /// The event decription.
        /// </summary>
        public string EventDecription { get; set; }
    }
}
