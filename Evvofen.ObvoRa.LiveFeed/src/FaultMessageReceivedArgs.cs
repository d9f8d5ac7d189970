using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Fault live feed message is received by the application
    /// </summary>
    public class FaultMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveFaultMessage>
    {

        /// <summary>
        /// Wraps a fault message so subscribers of FaultReceived receive it with its concrete type.
        /// </summary>
        public FaultMessageReceivedArgs( LiveFaultMessage message ) : base( message ) { }

    }
}
