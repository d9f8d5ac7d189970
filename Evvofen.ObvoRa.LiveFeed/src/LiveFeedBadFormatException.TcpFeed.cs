using System;

namespace Evvofen.ObvoRa.LiveFeed {
    /// <summary>
    /// Thrown when one attribute is wrong formatted for the session type
    /// </summary>
    public class LiveFeedBadFormatException : Exception {
        /// <summary>
        /// Keeps the inner exception so the parse failure that caused it stays visible.
        /// </summary>
        public LiveFeedBadFormatException( string message, Exception e ) : base( message, e ) { }

    }
}
