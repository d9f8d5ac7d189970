using System;

namespace Evvofen.ObvoRa.LiveFeed {
    /// <summary>
    /// Will be thrown when a session is missing an attribute
    /// </summary>
    public class LiveFeedMissingAttributesException : Exception {
        /// <summary>
        /// Carries no message; the exception type alone identifies the missing-attribute case.
        /// </summary>
        public LiveFeedMissingAttributesException() { }
    }
}
