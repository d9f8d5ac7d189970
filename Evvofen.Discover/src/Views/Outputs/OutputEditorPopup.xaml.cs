/*
 * Popup window for editing output audio channels in a grid. On activation it calls GoLive on its
 * view model, binds the channel grid and shows or collapses optional columns from view-model
 * flags. When the window closes it calls StopLive, so live processing spans the window's lifetime.
 * The view model is set in the constructor before activation, because the activation callback uses
 * it at once. The parameterless constructor resolves that view model from the Splat locator.
 */
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.ViewModels.Outputs;
using ReactiveUI;
using Splat;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Evvofen.Discover.Views.Outputs
{
    /// <summary>
    /// Interaction logic for OutputEditorPopup.xaml
    /// </summary>
    public partial class OutputEditorPopup : ReactiveWindow<OutputChannelsViewModel>
    {
        public OutputEditorPopup(OutputChannelsViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;

            this.WhenActivated(disposed =>
            {
                // Runs on each activation; the Closed subscription below makes the matching
                // StopLive call.
                ViewModel.GoLive();

                #region Tag References

                // The grid gets the collection's default CollectionView, so its sorting and
                // current item act on the view WPF shares for that collection.
                this.OneWayBind(ViewModel,
                    vm => vm.AudioChannels,
                    v => v.GrdAudioChannels.ItemsSource,
                    l => CollectionViewSource.GetDefaultView(l)).DisposeWith(disposed);

                // True shows the secondary-level column and false collapses it, so it takes no
                // space; the next three bindings do the same for their columns.
                this.OneWayBind(ViewModel,
                    vm => vm.HasSecondaryLevel,
                    v => v.ColSecondaryLevel.Visibility,
                    s => s ? Visibility.Visible : Visibility.Collapsed);

                this.OneWayBind(ViewModel,
                    vm => vm.HasBgmLevel,
                    v => v.ColBgmLevel.Visibility,
                    s => s ? Visibility.Visible : Visibility.Collapsed);

                this.OneWayBind(ViewModel,
                    vm => vm.HasDelay,
                    v => v.ColDelay.Visibility,
                    s => s ? Visibility.Visible : Visibility.Collapsed);

                this.OneWayBind(ViewModel,
                        vm => vm.HasDuckLevel,
                        v => v.ColDuckLevel.Visibility,
                        s => s ? Visibility.Visible : Visibility.Collapsed);

                #endregion

                #region Command Bindings

                // Closing here raises the Closed event handled below, so the close button also
                // stops live processing.
                Observable
                    .FromEventPattern(this.CloseButton, "Click")
                    .Subscribe(_ => Close())
                    .DisposeWith(disposed);

                // Stop live processing on close
                Observable
                    .FromEventPattern(this, "Closed")
                    .Subscribe(_ => ViewModel.StopLive())
                    .DisposeWith(disposed);

                #endregion
            });
        }

        /// <summary>
        /// Resolves the view model from Splat's current locator and passes it to the main
        /// constructor.
        /// </summary>
        public OutputEditorPopup()
            : this(Locator.Current.GetService<OutputChannelsViewModel>())
        {

        }
    }
}
