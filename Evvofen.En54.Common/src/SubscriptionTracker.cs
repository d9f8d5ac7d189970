/*
 * Tracks which subscribers follow which catalogs, using two dictionaries that map each way.
 * Subscribe fills both sides and Unsubscribe removes from both, dropping a catalog entry once no
 * subscriber is left on it. The lookups return the stored lists themselves, or an empty sequence
 * when nothing is known. The Obsolete attribute has its error flag set, so any code that refers to
 * this class fails to compile.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// Passing true makes any use of the class a compile-time error rather than a warning.
    /// </summary>
    [Obsolete("Please use class BasicSubscriptionTracker instead. The logic is faulty. I would still like to fix it sometime as this class would provide O(1) lookup, which is desirable.", true)]
    public class SubscriptionTracker<TSubscriber, TCatalog> : ISubscriptionTracker<TSubscriber, TCatalog>
        {
            /// <summary>
            /// Catalog keys use the comparer given to the constructor; subscriber keys use the
            /// default comparer.
            /// </summary>
            private readonly Dictionary<TCatalog, List<TSubscriber>> CatalogToClients;
            private readonly Dictionary<TSubscriber, List<TCatalog>> SubscriberToCatalogs;

            public SubscriptionTracker(IEqualityComparer<TCatalog> catalogComparer)
            {
                CatalogToClients = new Dictionary<TCatalog, List<TSubscriber>>(catalogComparer);
                SubscriberToCatalogs = new Dictionary<TSubscriber, List<TCatalog>>();
            }

            public void Subscribe(TSubscriber subscriber, IEnumerable<TCatalog> subscription)
            {
                // Each subscriber holds one subscription at a time; to change it, call Unsubscribe
                // first.
                if (SubscriberToCatalogs.ContainsKey(subscriber))
                {
                    throw new System.InvalidOperationException("must unsubscribe first");
                }

                // The subscription is enumerated twice, here and in the loop, so it must yield the
                // same items both times. A repeated catalog adds the subscriber twice to that
                // catalog's list.
                SubscriberToCatalogs[subscriber] = new List<TCatalog>(subscription);
                foreach (var c in subscription)
                {
                    if (CatalogToClients.ContainsKey(c))
                    {
                        CatalogToClients[c].Add(subscriber);
                    }
                    else
                    {
                        var list = new List<TSubscriber>();
                        list.Add(subscriber);
                        CatalogToClients[c] = list;
                    }
                }
            }

            public void Unsubscribe(TSubscriber subscriber)
            {
                if (!SubscriberToCatalogs.ContainsKey(subscriber))
                {
                    return;
                }

                foreach (var c in SubscriberToCatalogs[subscriber])
                {
                    // Relies on each catalog stored for the subscriber still having an entry,
                    // which Subscribe created.
                    var subs = CatalogToClients[c];
                    // List.Remove drops one occurrence per stored catalog, so a catalog repeated
                    // in the subscription is removed as often as it was added.
                    subs.Remove(subscriber);
                    if (subs.Count == 0)
                    {
                        CatalogToClients.Remove(c);
                    }
                }

                SubscriberToCatalogs.Remove(subscriber);
            }

            public IEnumerable<TSubscriber> FindSubscribersOf(TCatalog catalog)
            {
                if (CatalogToClients.ContainsKey(catalog))
                {
                    // Returns the live list, so later subscribes and unsubscribes show through to
                    // a caller who still holds it.
                    return CatalogToClients[catalog];
                }
                return Enumerable.Empty<TSubscriber>();
            }

            public IEnumerable<TCatalog> FindCatalogsOf(TSubscriber subscriber)
            {
                if (SubscriberToCatalogs.ContainsKey(subscriber))
                {
                    return SubscriberToCatalogs[subscriber];
                }
                return Enumerable.Empty<TCatalog>();
            }

            public bool ContainsSubscriptionFor(TSubscriber subscriber)
            {
                return SubscriberToCatalogs.ContainsKey(subscriber);
            }
        }
}
