/*
 * Pages, filters and sorts an observable list for display. The constructor keeps ObjectCount in
 * step with ItemsSource and normalizes the case of SortName. CalculatePages then works on the
 * main-thread scheduler: it filters the items, sets MaxPage, orders the items by a named selector
 * and slices out one page. The page is merged into PagedItemsSource in place through removes,
 * inserts and moves, so items already shown stay in the collection instead of the whole page being
 * rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Windows.Data;
using Evvofen.Discover.Controls;
using Evvofen.Discover.Helpers;
using ReactiveUI;

namespace Evvofen.Discover.ViewModels
{
    public class PagerViewModel<T> : PagerViewModel
    {
        private readonly object _pagedCollectionLocker = new object();

        public ObservableCollectionEx<T> PagedItemsSource { get; } =
            new ObservableCollectionEx<T>();

        public PagerViewModel(ObservableCollection<T> itemsSource, List<(string name, Func<T, IComparable> selector)> sortMemberPaths)
        {
            // Registers the lock with WPF so that bindings can read PagedItemsSource when it
            // changes off the UI thread.
            BindingOperations.EnableCollectionSynchronization(PagedItemsSource, _pagedCollectionLocker);
            SortSelectors = sortMemberPaths.ToList();
            SortDisplayStrings = SortSelectors.Select(s => s.name ?? string.Empty).ToList();
            ItemsSource = itemsSource;
            ItemsSource.CollectionChanged += (_, _) => ObjectCount = ItemsSource.Count;
            // Replaces a typed sort name with the display string that has the same text ignoring
            // case, or with null when none matches, which leaves the list unsorted.
            this.WhenAnyValue(x => x.SortName).Subscribe(n =>
                                                             SortName = SortDisplayStrings.FirstOrDefault(s => string.Equals(s, n, StringComparison.CurrentCultureIgnoreCase)));
        }

        public Predicate<T> Filter { get; set; }

        private List<(string name, Func<T, IComparable> selector)> SortSelectors { get; }

        public override IList<string> SortDisplayStrings { get; }

        public override IList Items => ItemsSource;

        public ObservableCollection<T> ItemsSource { get; }

        private IComparable GetSortValue(object target,
                                         string sortName)
        {
            if (!(target is T item)) return null;

            // An unknown name yields the default tuple, whose selector is null, so the sort key is
            // null for every item.
            var selector = SortSelectors.FirstOrDefault(s => s.name == sortName).selector;
            return selector?.Invoke(item);
        }
        
        public override void CalculatePages(string sortName = null,
                                            DataGridSortDirection? sortDirection = null,
                                            int? pageSize = null,
                                            int? currentPage = null)
        {
            // Arguments left null fall back to the current properties, which are read now, before
            // the work is scheduled.
            sortName ??= SortName;
            sortDirection ??= SortDirection;
            pageSize ??= PageSize;
            currentPage ??= CurrentPage;

            // The work runs later on the UI scheduler, not inside this call.
            RxApp.MainThreadScheduler.Schedule(() =>
            {
                try
                {
                    PagedItemsSource.SuppressNotification = true;
                    var entries = ItemsSource
                        .ToList();

                    if (Filter != null)
                    {
                        entries = entries
                            .Where(e => Filter(e))
                            .ToList();
                    }

                    var count = entries.Count;
                    // Rounds up, so 23 items with a page size of 10 give 3 pages.
                    var maxPage = (int) Math.Ceiling((double) count / pageSize.Value);
                    if(MaxPage != maxPage) MaxPage = maxPage;
                    // An empty result clears the page and resets to page 1.
                    if (count == 0)
                    {
                        PagedItemsSource.Clear();
                        CurrentPage = 1;
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(sortName))
                    {
                        entries = sortDirection == DataGridSortDirection.Ascending
                            ? entries.OrderBy(x => GetSortValue(x, sortName)).ToList()
                            : entries.OrderByDescending(x => GetSortValue(x, sortName)).ToList();
                    }

                    // Slices only when there is at least one full page, so for 23 items on page 3
                    // with size 10 it skips 20 and takes the last 3.
                    if (entries.Count >= pageSize)
                    {
                        var skip = (currentPage ?? 2) - 1;
                        entries = entries
                            .Skip(skip * pageSize.Value)
                            .Take(pageSize.Value)
                            .ToList();
                    }

                    // Removes items that are no longer on the page first, so that every item left
                    // in the collection is also in entries.
                    var itemsToRemove = PagedItemsSource.Where(e => !entries.Contains(e))
                                                        .ToList();

                    foreach (var item in itemsToRemove)
                    {
                        PagedItemsSource.Remove(item);
                    }

                    // Makes each position i hold entries[i], either by inserting a new item or by
                    // moving an existing one.
                    for (var i = 0; i < entries.Count; i++)
                    {
                        var item = entries[i];
                        if (!PagedItemsSource.Contains(item))
                        {
                            PagedItemsSource.Insert(i, item);
                        }
                        else
                        {
                            var oldIndex = PagedItemsSource.IndexOf(item);
                            if (oldIndex != i) PagedItemsSource.Move(oldIndex, i);
                        }
                    }
                }
                finally
                {
                    // Runs even if the work throws, so notifications are not left suppressed.
                    PagedItemsSource.SuppressNotification = false;
                }
            });
        }
    }
}
