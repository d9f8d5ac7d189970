using System;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed {

    /// <summary>
    /// base class for all Live Feed events that are raised when a new message is received by the feed system
    /// </summary>
    public abstract class EvvofenLiveFeedMessageEventArgs<TMessage> : EventArgs where TMessage : LiveFeedMessage {

        /// <summary>
        /// Subclasses pass the parsed message up so every typed event exposes it through the same
        /// read-only Message property.
        /// </summary>
        protected EvvofenLiveFeedMessageEventArgs( TMessage message )
        {
            this.Message = message;
        }

        /// <summary>
        /// get the live feed message that triggered the event
        /// </summary>
        public TMessage Message { get; }

    }

}
