namespace Evvofen.ObvoRa.LiveFeed.Messages
{
    /// <summary>
    /// Has no members, so it carries no data beyond its type.
    /// </summary>
    internal class InternalMessage
    {
        // NOTE: Never included in the response from the messages API; these are meant to be internal to the 
        // API, and not exposed in the GetAllMessages() function.
    }
}
