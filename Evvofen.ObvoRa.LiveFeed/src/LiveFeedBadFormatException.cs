using System;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Exception dedicated for cases where the LiveFeed is badly generated. 
    /// </summary>
    public class LiveFeedBadFormatException : Exception
    {
        /// <summary>
        /// Constructs a new instance with a custom message and a pre-existing exception that was thrown at the time.
        /// </summary>
        /// <param name="message">The message to detail what happened.</param>
        /// <param name="e">The exception that was thrown.</param>
        public LiveFeedBadFormatException(string message, Exception e) : base(message, e) { }

        /// <inheritdoc cref="Exception()"/>
        public LiveFeedBadFormatException() { }

        /// <inheritdoc cref="Exception(string)"/>
        public LiveFeedBadFormatException(string message) : base(message) { }
    }
}
