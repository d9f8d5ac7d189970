/*
 * Shows the view model's ConfigCategories in a tree view inside a window that CloseButton closes.
 * The view model is passed in by the caller, or resolved from the Splat locator by the
 * parameterless constructor. The tree binding and the button subscription exist only while the
 * window is activated.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using ReactiveUI;
using Splat;

namespace Evvofen.Discover.Views
{
    /// <summary>
    /// Interaction logic for ConfigEntrySelectionPopup.
    /// </summary>
    public partial class ConfigEntrySelectionPopup : ReactiveUI.ReactiveWindow<Evvofen.Discover.ViewModels.Operations.ConfigEntrySelectionViewModel>
    {
        public ConfigEntrySelectionPopup(Evvofen.Discover.ViewModels.Operations.ConfigEntrySelectionViewModel vm)
        {
            // This runs before any binding because CategoriesTreeView and CloseButton are created
            // here.
            this.InitializeComponent();

            this.ViewModel = vm;

            this.WhenActivated(disposed =>
            {
                this.OneWayBind(this.ViewModel, x => x.ConfigCategories, x => x.CategoriesTreeView.ItemsSource)
                    .DisposeWith(disposed);

                // Disposing on deactivation removes this click handler along with the tree
                // binding.
                Observable.FromEventPattern<EventArgs>(this.CloseButton, "Click")
                    .Subscribe(_ => this.Close())
                    .DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigEntrySelectionPopup"/> class.
        /// </summary>
        public ConfigEntrySelectionPopup()
            : this(Splat.Locator.Current.GetService<Evvofen.Discover.ViewModels.Operations.ConfigEntrySelectionViewModel>())
        {
        }
    }
}
