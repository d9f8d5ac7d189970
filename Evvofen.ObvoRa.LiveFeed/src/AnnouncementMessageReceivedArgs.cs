using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Announcement live feed message is received by the application
    /// </summary>
    public class AnnouncementMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveAnnouncementMessage>
    {

        /// <summary>
        /// Wraps an announcement message so subscribers of AnnouncementReceived receive it with its
        /// concrete type.
        /// </summary>
        public AnnouncementMessageReceivedArgs( LiveAnnouncementMessage message ) : base( message ) { }

    }
}
