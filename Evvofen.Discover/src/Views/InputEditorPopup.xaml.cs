/*
 * Lists the view model's AuxChannels in a grid inside a window that CloseButton closes. The view
 * model is passed in, or fetched from the Splat locator through the parameterless constructor.
 * Both the grid binding and the click handler are set up on activation and torn down on
 * deactivation.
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
    /// Interaction logic for InputEditorPopup.
    /// </summary>
    public partial class InputEditorPopup : ReactiveUI.ReactiveWindow<Evvofen.Discover.ViewModels.Operations.InputChannelDeviceViewModel>
    {
        public InputEditorPopup(Evvofen.Discover.ViewModels.Operations.InputChannelDeviceViewModel vm)
        {
            this.InitializeComponent();

            this.ViewModel = vm;

            this.WhenActivated(disposed =>
            {
                // Replacing AuxChannels in the view model refreshes the grid, but this one-way
                // binding never assigns anything back to the view model.
                this.OneWayBind(this.ViewModel, x => x.AuxChannels, x => x.ChannelsGrid.ItemsSource)
                    .DisposeWith(disposed);

                Observable.FromEventPattern<EventArgs>(this.CloseButton, "Click")
                    .Subscribe(_ => this.Close())
                    .DisposeWith(disposed);
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputEditorPopup"/> class.
        /// </summary>
        public InputEditorPopup()
            : this(Splat.Locator.Current.GetService<Evvofen.Discover.ViewModels.Operations.InputChannelDeviceViewModel>())
        {
        }
    }
}
