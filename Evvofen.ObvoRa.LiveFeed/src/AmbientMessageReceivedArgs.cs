using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Ambient live feed message is received by the application
    /// </summary>
    public class AmbientMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveAmbientMessage>
    {

        /// <summary>
        /// Wraps an ambient message so subscribers of AmbientReceived receive it with its concrete
        /// type.
        /// </summary>
        public AmbientMessageReceivedArgs( LiveAmbientMessage message ) : base( message ) { }
    
    }
}
