using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a BARB live feed message is received by the application
    /// </summary>
    public class BarbMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveBarbMessage>
    {

        /// <summary>
        /// Wraps a BARB message so subscribers of BarbReceived receive it with its concrete type.
        /// </summary>
        public BarbMessageReceivedArgs( LiveBarbMessage message ) : base( message ) { }

    }
}
