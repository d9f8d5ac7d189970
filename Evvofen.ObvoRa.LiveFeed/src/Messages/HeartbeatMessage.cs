namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// A heartbeat message.
    /// </summary>
    public class HeartbeatMessage
    {
    }
}
