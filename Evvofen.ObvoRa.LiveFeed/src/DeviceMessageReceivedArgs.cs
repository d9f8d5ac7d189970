using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Raised when a Device live feed message is received by the application
    /// </summary>
    public class DeviceMessageReceivedArgs : EvvofenLiveFeedMessageEventArgs<LiveDeviceMessage>
    {        

        /// <summary>
        /// Wraps a device message so subscribers of DeviceReceived receive it with its concrete
        /// type.
        /// </summary>
        public DeviceMessageReceivedArgs( LiveDeviceMessage message ) : base( message ) { }

    }
}
