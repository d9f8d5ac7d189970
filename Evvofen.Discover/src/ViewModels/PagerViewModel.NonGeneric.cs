/*
 * Base paging state for a list view: page number, page size, sort name and direction, plus a
 * derived page count and page list. The Back and Forward commands step CurrentPage within
 * 1..MaxPage. Once activated, it keeps page size at 10 or above and rebuilds MaxPage and PageList
 * from Items. It also calls CalculatePages, throttled by a quarter second, whenever sort, size,
 * page or ObjectCount change. CalculatePages and SortDisplayStrings throw here, so a derived class
 * has to override them.
 */
using Evvofen.Discover.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Evvofen.Discover.ViewModels
{
    public class PagerViewModel : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Each change triggers a throttled CalculatePages call with every argument null.
        /// </summary>
        [Reactive]
        public int ObjectCount { get; set; } = 0;

        /// <summary>
        /// The page-size handler counts this list to derive MaxPage.
        /// </summary>
        public virtual IList Items { get; } = new List<object>();

        public List<DataGridSortDirection> SortDirections { get; } = new List<DataGridSortDirection>
        {
            DataGridSortDirection.Ascending,
            DataGridSortDirection.Descending
        };

        public virtual IList<string> SortDisplayStrings { get { throw new InvalidOperationException("Use the generics"); } } 

        /// <summary>
        /// Nullable. A null value compares false against any number, which disables both Back and
        /// Forward.
        /// </summary>
        [Reactive]
        public int? CurrentPage { get; set; }

        [Reactive]
        public int MaxPage { get; protected set; }

        [Reactive]
        public int PageSize { get; set; } = 100;

        [Reactive]
        public string SortName { get; set; }

        [Reactive]
        public DataGridSortDirection SortDirection { get; set; }

        [Reactive]
        public List<int> PageList { get; protected set; } = new List<int> { 1 };

        [Reactive]
        public List<int> PageSizes { get; set; } = new List<int> { 10, 25, 50, 100, 1000 };

        public ReactiveCommand<Unit, int?> BackCommand { get; }
        public ReactiveCommand<Unit, int?> ForwardCommand { get; }

        protected PagerViewModel()
        {
            // Field initializers have already set PageList to {1}, so CurrentPage starts at 1.
            CurrentPage = PageList.FirstOrDefault();

            // Can execute only when CurrentPage is greater than 1.
            this.BackCommand = ReactiveCommand.Create(
                () => {
                    var returnVal = CurrentPage - 1;
                    CurrentPage = returnVal;
                    return returnVal; 
                },
                this.WhenAnyValue(x => x.CurrentPage).Select(x => x > 1));

            // Enabled only while CurrentPage is below MaxPage. For example, page 3 of 3 disables
            // it.
            this.ForwardCommand = ReactiveCommand.Create(
                () =>
                {
                    var returnVal = CurrentPage + 1;
                    CurrentPage = returnVal;
                    return returnVal;
                },
                this.WhenAnyValue(x => x.CurrentPage, x => x.MaxPage).Select(tuple => tuple.Item1 < tuple.Item2));

            this.WhenActivated((CompositeDisposable disposed) =>
            {
                this.WhenAnyValue(c => c.PageSize).Subscribe(pageSize =>
                {
                    var list = Items;

                    // A size under 10 is reset to 10 and the handler returns early. Setting
                    // PageSize fires this same subscription again with 10, and that second pass
                    // does the recalculation.
                    if (pageSize < 10)
                    {
                        PageSize = 10;
                        return;
                    }

                    if (list.Count > 0)
                    {
                        // Example: 250 items at size 100 gives ceil(2.5) = 3, so PageList becomes
                        // 1, 2, 3.
                        MaxPage = (int)Math.Ceiling(((double)list.Count / pageSize));

                        PageList = Enumerable.Range(1, MaxPage).ToList();
                    }
                    else 
                    {
                        MaxPage = 1;
                        PageList = new List<int> { 1 };
                    }
                    // Any page-size change resets the view to the first page.
                    CurrentPage = PageList.FirstOrDefault();
                }).DisposeWith(disposed);

                // Throttle emits only after 0.25 seconds without changes, so a burst of edits
                // leads to one CalculatePages call with the latest values. The call runs on Rx's
                // default scheduler rather than the UI thread.
                this.WhenAnyValue(x => x.SortName, x => x.SortDirection, x => x.PageSize, x=>x.CurrentPage).Throttle(TimeSpan.FromSeconds(0.25)).Subscribe(
                    (tuple) =>
                    {
                        var (sortMemberPath, sortDirection, pageSize, currentPage) = tuple;
                        CalculatePages(sortMemberPath, sortDirection, pageSize, currentPage);
                    }).DisposeWith(disposed);

                this.WhenAnyValue(x => x.ObjectCount).Throttle(TimeSpan.FromSeconds(0.25)).Subscribe(_ => CalculatePages());
                // WhenAnyValue emits the current value on subscription, so at activation this runs
                // once with the MaxPage already set by the page-size handler. A MaxPage of 0 would
                // give an empty list.
                this.WhenAnyValue(x => x.MaxPage).Subscribe(p => PageList = Enumerable.Range(1, p).ToList()).DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Null arguments mean the caller supplied no value for that parameter.
        /// </summary>
        public virtual void CalculatePages(string sortMemberPath = null, DataGridSortDirection? sortDirection = null, int? pageSize = null, int? currentPage = null)
        {
            throw new InvalidOperationException("Use the generics");
        }

        /// <summary>
        /// Drives the WhenActivated block, so none of the subscriptions in the constructor exist
        /// until the view activates this model.
        /// </summary>
        public ViewModelActivator Activator { get; } = new ViewModelActivator();
    }
}
