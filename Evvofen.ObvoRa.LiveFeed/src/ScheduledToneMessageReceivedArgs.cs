using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Scheduled Tone live feed message is received by the application
    /// </summary>
    public class ScheduledToneMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveScheduledToneMessage>
    {

        /// <summary>
        /// Wraps a scheduled tone message so subscribers of ScheduledToneReceived receive it with
        /// its concrete type.
        /// </summary>
        public ScheduledToneMessageReceivedArgs(LiveScheduledToneMessage message) : base(message) { }

    }
}
