using System.Collections.Generic;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Defines behavior for tracking subscriptions from subscribers of a catalog of subscribable entities.
    /// </summary>
    /// <typeparam name="TSubscriber">The type of entity that can subscribe to a catalog.</typeparam>
    /// <typeparam name="TCatalog">The catalog of entities that subscribers can subscribe.</typeparam>
    public interface ISubscriptionTracker<TSubscriber, TCatalog> 
    {
        /// <summary>
        /// Saves a persistent subscription for the given subscriber to the entities contained in the subscription provided adding to any existing subscription.
        /// </summary>
        /// <param name="subscriber">The subscribing entity.</param>
        /// <param name="subscription">The catalog entries to add to the subscription.</param>
        void Subscribe(TSubscriber subscriber, IEnumerable<TCatalog> subscription);

        /// <summary>
        /// Removes a subscriber's subscription to catalog entries.
        /// </summary>
        /// <param name="subscriber">The subscriber to unsubscribe.</param>
        void Unsubscribe(TSubscriber subscriber);

        /// <summary>
        /// Returns a value indicating if the subscriber has any subscriptions.
        /// </summary>
        /// <param name="subscriber">The subscriber to check.</param>
        bool ContainsSubscriptionFor(TSubscriber subscriber);

        /// <summary>
        /// Finds the subscriber or subscribers that have a subscription to the provided catalog.
        /// </summary>
        IEnumerable<TSubscriber> FindSubscribersOf(TCatalog catalog);

        /// <summary>
        /// Finds any catalog entries the subscriber is subscribed to.
        /// </summary>
        IEnumerable<TCatalog> FindCatalogsOf(TSubscriber subscriber);
    }
}
