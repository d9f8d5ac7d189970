using System;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Exception dedicated for LiveFeeds that do not have the expect attributes.
    /// </summary>
    public class LiveFeedMissingAttributesException : Exception
    {
        /// <summary>
        /// Constructs a new instance with a custom message.
        /// </summary>
        /// <param name="message">The message to detail what happened.</param>
        public LiveFeedMissingAttributesException(string message) : base(message) { }

        /// <summary>
        /// Constructs a new instance with a custom message and a pre-existing exception that was thrown at the time.
        /// </summary>
        /// <param name="message">The message to details what happened.</param>
        /// <param name="innerException">The exception that was thrown.</param>
        public LiveFeedMissingAttributesException(string message, Exception innerException) : base(message, innerException) { }

        /// <inheritdoc cref="Exception()"/>
        public LiveFeedMissingAttributesException() { }
    }
}
