/*
 * Shows a window whose grid lists the view model's device view and whose controls are bound to the
 * view model through ReactiveUI when the window activates. The username box uses a two-way
 * binding, while the password box is kept in sync by hand in each direction because
 * PasswordBox.Password is not a dependency property.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using ReactiveUI;
using Evvofen.Discover.ViewModels.Operations;
using DynamicData;
using DynamicData.Binding;
using Splat;

namespace Evvofen.Discover.Views;

public partial class UsernamePasswordPopup : ReactiveWindow<UsernamePasswordViewModel> { 
    public UsernamePasswordPopup (UsernamePasswordViewModel vm) {
        InitializeComponent();

        ViewModel = vm;

        // Each binding and subscription is disposed when the window deactivates.
        this.WhenActivated(disposed => {
            this.OneWayBind(ViewModel, vm => vm.SetAllCommand,
                view => view.SetAllButton.Command).DisposeWith(disposed);
            this.OneWayBind(ViewModel, vm => vm.DeviceView.View, 
                view => view.DevicesGrid.ItemsSource).DisposeWith(disposed);

            this.Bind(ViewModel, vm => vm.SetAllUsername,
                view => view.SetAllUserBox.Text).DisposeWith(disposed);

            //One way - VM to GUI
            ViewModel.WhenAnyValue(x => x.SetAllPassword)
                .ObserveOnDispatcher()
                .Subscribe(x => {
                    // Without this check, writing Password raises PasswordChanged, which pushes
                    // the same value back into the view model.
                    if (SetAllPasswordBox.Password != x)
                        SetAllPasswordBox.Password = x;
                })
                .DisposeWith(disposed);

            //One way - GUI to VM
            Observable.FromEventPattern<RoutedEventArgs>(SetAllPasswordBox, "PasswordChanged")
                .ObserveOnDispatcher()
                .Subscribe(_ => ViewModel.SetAllPassword = SetAllPasswordBox.Password)
                .DisposeWith(disposed);

            Observable.FromEventPattern<EventArgs>(CloseButton, "Click")
                .Subscribe(_ => Close())
                .DisposeWith(disposed);
        });
    }

    /// <summary>
    /// Resolves the view model from Splat's service locator and passes it to the main constructor.
    /// </summary>
    public UsernamePasswordPopup () 
        : this(Splat.Locator.Current.GetService<UsernamePasswordViewModel>()) {
    }
}
