/*
 * Implements an on/off switch whose state lives in its own SwitchToggleViewModel. The IsChecked
 * dependency property pushes new values into the view model, and clicks flip the view model. The
 * view model's changes are written back to the dependency property, so outside bindings and the
 * visuals stay in step. Colors and labels are plain properties that forward to the view model, so
 * they can be set as values but cannot be binding targets.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using ReactiveUI;

namespace Evvofen.Discover.Controls
{
	/// <summary>
	/// Logic for SwitchToggle.xaml
	/// </summary>
	public partial class SwitchToggle : ReactiveUserControl<SwitchToggleViewModel>
	{
		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register(
				nameof(IsChecked),
				typeof(bool),
				typeof(SwitchToggle),
				new PropertyMetadata(
					false,
					(o, a) => {
						// Runs on each change of the dependency property. Setting an equal value
						// raises no change, which ends the round trip started by
						// OnViewModelCheckedChanged.
						if (o is SwitchToggle toggle
						    && toggle.ViewModel is { } vm
						    && a.NewValue is bool val)
							vm.IsChecked = val;
					}
				)
			);

		public SwitchToggle()
		{
			// The view model is created before InitializeComponent, so the forwarding properties
			// below can be used as soon as the control exists.
			ViewModel = new SwitchToggleViewModel();

			InitializeComponent();
			this.WhenActivated(
				disposed => {
					this.OneWayBind(ViewModel, vm => vm.IsChecked, v => v.BrdBackground.Background, b => b ? OnColor : OffColor)
						.DisposeWith(disposed);
					this.OneWayBind(
							ViewModel,
							vm => vm.IsChecked,
							v => v.PipOn.Visibility,
							b => b ? Visibility.Visible : Visibility.Hidden
						)
						.DisposeWith(disposed);
					this.OneWayBind(
							ViewModel,
							vm => vm.IsChecked,
							v => v.PipOff.Visibility,
							b => b ? Visibility.Hidden : Visibility.Visible
						)
						.DisposeWith(disposed);

					this.OneWayBind(ViewModel, vm => vm.OnText, v => v.OnLabel.Text)
						.DisposeWith(disposed);
					this.OneWayBind(ViewModel, vm => vm.OffText, v => v.OffLabel.Text)
						.DisposeWith(disposed);

					// A left click anywhere on the control inverts the state.
					this.Events()
						.MouseLeftButtonDown
						.ObserveOnDispatcher()
						.Subscribe(
							_ => ViewModel.IsChecked = !ViewModel.IsChecked
						)
						.DisposeWith(disposed);

					// WhenAnyValue emits the current value on subscription, so the dependency
					// property takes the view model's state on each activation.
					ViewModel.WhenAnyValue(x => x.IsChecked)
						.Subscribe(OnViewModelCheckedChanged)
						.DisposeWith(disposed);
				}
			);
		}

		public bool IsChecked
		{
			get => (bool)GetValue(IsCheckedProperty);
			set => SetValue(IsCheckedProperty, value);
		}

		public Brush OffColor
		{
			get => ViewModel!.OffColor;
			set => ViewModel!.OffColor = value;
		}

		public Brush OnColor
		{
			get => ViewModel!.OnColor;
			set => ViewModel!.OnColor = value;
		}

		public string OffText
		{
			get => ViewModel!.OffText;
			set => ViewModel!.OffText = value;
		}

		public string OnText
		{
			get => ViewModel!.OnText;
			set => ViewModel!.OnText = value;
		}

		private void OnViewModelCheckedChanged(bool c)
		{
			// SetCurrentValue changes the value without replacing a binding or setter that a user
			// of the control placed on IsChecked.
			SetCurrentValue(IsCheckedProperty, c);
		}
	}
}
