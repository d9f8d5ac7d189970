/*
 * Code-behind for the EQ popup. On activation it binds the EQViewModel's gain, bypass, phase and
 * loading state and its copy, paste, flat and apply commands to controls. It then builds a
 * Renderer over CnvEq and starts the view model's load. Render requests from the view model, or
 * from bands present at activation, set the renderer's phase flag and redraw.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using Evvofen.Discover.ViewModels.Outputs.EQ;
using ReactiveUI;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Canvas = System.Windows.Controls.Canvas;
using CheckBox = System.Windows.Controls.CheckBox;

namespace Evvofen.Discover.Views.Outputs.EQ
{
    public partial class EQPopup : ReactiveWindow<EQViewModel>
    {
        /// <summary>
        /// Assign only through Renderer so the previous instance is disposed.
        /// </summary>
        private Renderer _renderer;

        public EQPopup()
        {
            InitializeComponent();

            this.WhenActivated(disposed =>
            {
                this.OneWayBind(ViewModel, vm => vm.HasGain, v => v.LblGain.Visibility, h => h ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.OneWayBind(ViewModel, vm => vm.HasGain, v => v.GrpGain.Visibility, h => h ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.Bind(ViewModel, vm => vm.Gain, v => v.EdtGain.Text).DisposeWith(disposed);
                this.OneWayBind(ViewModel, vm => vm.CanBypass, v => v.LblBypass.Visibility, v => v ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.OneWayBind(ViewModel, vm => vm.CanBypass, v => v.ChkBypass.Visibility, v => v ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.Bind(ViewModel, vm => vm.ShowPhase, v => v.ChkPhase.IsChecked).DisposeWith(disposed);
                this.Bind(ViewModel, vm => vm.Bypass, v => v.ChkBypass.IsChecked).DisposeWith(disposed);
                this.BindCommand(ViewModel, vm => vm.CopyCommand, v => v.CopyButton).DisposeWith(disposed);
                this.BindCommand(ViewModel, vm => vm.PasteCommand, v => v.BtnPaste).DisposeWith(disposed);
                this.BindCommand(ViewModel, vm => vm.SetFlatCommand, v => v.SetFlatButton).DisposeWith(disposed);
                this.BindCommand(ViewModel, vm => vm.ApplyCommand, v => v.ApplyButton).DisposeWith(disposed);

                // While loading, the whole window is disabled and the progress bar is shown.
                this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.IsEnabled, loading => !loading).DisposeWith(disposed);
                this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.LoadingBar.Visibility, l => l ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposed);
                this.OneWayBind(ViewModel, vm => vm.Bands, v => v.ItemBands.ItemsSource);

                // Handlers attach only to bands in the collection at activation time; each handler
                // passes its event argument on as ShowPhase and does nothing until a renderer
                // exists.
                foreach (var band in ViewModel.Bands)
                    band.RenderRequested += (_, e) =>
                    {
                        if (Renderer == null) return;
                        Renderer.ShowPhase = e;
                        Renderer.RequestDraw();
                    };

                ViewModel.RenderRequested += (_, e) =>
                {
                    if (Renderer == null) return;
                    Renderer.ShowPhase = e;
                    Renderer.RequestDraw();
                };

                // The renderer is created before LoadCommand runs, so render requests raised
                // during the load reach it instead of stopping at the null check.
                RefreshRenderer();
                // Execute returns an observable that runs only when subscribed; the empty error
                // handler keeps a failed load from being thrown out of the subscription.
                ViewModel.LoadCommand.Execute().Subscribe(_ => { }, _ => { });
            });
        }

        public Renderer Renderer
        {
            get => _renderer;
            set
            {
                // Assigning the current instance does nothing; any other value, null included,
                // disposes the old renderer first.
                if (_renderer == value) return;
                _renderer?.Dispose();
                _renderer = value;
            }
        }

        public void RefreshRenderer()
        {
            Renderer?.Dispose();
            if (ViewModel == null) return;
            // The new renderer starts from the view model's ShowPhase, not from the last value a
            // render request set.
            Renderer = new Renderer(CnvEq, ViewModel) { ShowPhase = ViewModel.ShowPhase };
            Renderer.RequestDraw();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Without a view model the window closes at once; otherwise it closes only after
            // ApplyCommand yields a result, posted through the dispatcher to the window's thread,
            // and it stays open if the apply fails.
            if (ViewModel == null) Close();
            else ViewModel.ApplyCommand.Execute()
                .Subscribe(a => Dispatcher.BeginInvoke(new Action(Close)), _ => { });
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
