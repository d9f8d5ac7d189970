using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Typed basic maintenance of subscription trackinging subscriber to subscription list.
    /// </summary>
    public class BasicSubscriptionTracker<TSubscriber, TCatalog> : ISubscriptionTracker<TSubscriber, TCatalog>
    {
        /// <summary>
        /// Each subscriber appears once, with its own copy of the catalog list taken at subscribe
        /// time.
        /// </summary>
        List<Tuple<TSubscriber, List<TCatalog>>> SubscriberToCatalogs;
        System.Collections.Generic.IEqualityComparer<TCatalog> CatalogEqualityComparer;

        public BasicSubscriptionTracker(System.Collections.Generic.IEqualityComparer<TCatalog> catalogEqualityComparer)
        {
            SubscriberToCatalogs = new List<Tuple<TSubscriber, List<TCatalog>>>();
            this.CatalogEqualityComparer = catalogEqualityComparer;
        }

        /// <summary>Adds to subscription list
        /// </summary>
        /// <param name="subscriber">Subscriber</param>
        /// <param name="subscription">Catalogued subscription list</param>
        public void Subscribe(TSubscriber subscriber, IEnumerable<TCatalog> subscription)
        {
            // Subscriber equality uses Equals, while catalog matching uses the comparer passed in.
            if (SubscriberToCatalogs.FindIndex(S => S.Item1.Equals(subscriber)) >= 0)
            {
                throw new InvalidOperationException("subscriber already exists in the list");
            }

            // The subscription is copied, so later changes to the caller's sequence are not seen.
            SubscriberToCatalogs.Add(new Tuple<TSubscriber, List<TCatalog>>(subscriber, new List<TCatalog>(subscription)));
        }

        /// <summary>
        /// Unsubscribes the specified subscriber.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public void Unsubscribe(TSubscriber subscriber)
        {
            // Unsubscribing an unknown subscriber is a no-op.
            var index = SubscriberToCatalogs.FindIndex(S => S.Item1.Equals(subscriber));
            if (index >= 0)
            {
                SubscriberToCatalogs.RemoveAt(index);
            }
        }

        /// <summary>
        /// Determines whether the subscriber is already subscribed or not
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public bool ContainsSubscriptionFor(TSubscriber subscriber)
        {
            return SubscriberToCatalogs.FindIndex(S => S.Item1.Equals(subscriber)) >= 0;
        }

        /// <summary>
        /// Finds subscribers of an entity from tracked subscription
        /// </summary>
        /// <param name="catalog">an entity catalog</param>
        /// <returns>set of publishers</returns>
        public IEnumerable<TSubscriber> FindSubscribersOf(TCatalog catalog)
        {
            var subscribers = new List<TSubscriber>();
            foreach (var subscriptions in SubscriberToCatalogs)
            {
                // A subscriber whose list holds the same catalog twice is still only added once
                // here.
                if (subscriptions.Item2.FindIndex(C => CatalogEqualityComparer.Equals(C, catalog)) >= 0)
                {
                    subscribers.Add(subscriptions.Item1);
                }
            }
            // Distinct uses the default equality of TSubscriber.
            return subscribers.Distinct();
        }

        /// <summary>
        /// Finds the catalogs.
        /// </summary>
        /// <param name="subscriber">The subscriber.</param>
        public IEnumerable<TCatalog> FindCatalogsOf(TSubscriber subscriber)
        {
            var subscriptions = SubscriberToCatalogs.Find(S => S.Item1.Equals(subscriber));
            if (subscriptions != null)
            {
                // This returns the live internal list, not a copy.
                return subscriptions.Item2;
            }
            // An unknown subscriber gives an empty sequence, never null.
            return Enumerable.Empty<TCatalog>();
        }
    }
}
