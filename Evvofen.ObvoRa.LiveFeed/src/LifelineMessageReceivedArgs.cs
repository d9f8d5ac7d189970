using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Lifeline live feed message is received by the application
    /// </summary>
    public class LifelineMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveLifelineMessage>
    {       

        /// <summary>
        /// Wraps a lifeline message so subscribers of LifelineReceived receive it with its concrete
        /// type.
        /// </summary>
        public LifelineMessageReceivedArgs( LiveLifelineMessage message ) : base( message ) { }

    }
}
