using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Meter live feed message is received by the application
    /// </summary>
    public class MeterMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveMeterMessage>
    {
 

        /// <summary>
        /// Wraps a meter message so subscribers of MeterReceived receive it with its concrete type.
        /// </summary>
        public MeterMessageReceivedArgs( LiveMeterMessage message ) : base( message ) { }

    }
}
