using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a MonTest live feed message is received by the application
    /// </summary>
    public class MonTestMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveMonTestMessage>
    {     

        /// <summary>
        /// Wraps a MonTest message so subscribers of MonTestReceived receive it with its concrete
        /// type.
        /// </summary>
        public MonTestMessageReceivedArgs( LiveMonTestMessage message ) : base( message ) { }

    }
}
