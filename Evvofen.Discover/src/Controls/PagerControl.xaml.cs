/*
 * Wires a pager and sort bar to its view model with ReactiveUI. Item lists flow one way into the
 * combo boxes. Page size, current page, sort name and sort direction bind both ways through each
 * box's SelectedItem. The two buttons run the back and forward commands. Every binding is created
 * on activation and disposed on deactivation.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using Evvofen.Discover.ViewModels;
using ReactiveUI;

namespace Evvofen.Discover.Controls
{
	/// <summary>
	/// Logic for PagerControl.xaml
	/// </summary>
	public sealed partial class PagerControl : PagerControlBase
	{
		public PagerControl()
		{
			InitializeComponent();

			this.WhenActivated(
				disposable => {
					// With no view model at activation nothing is bound, and binding is not tried
					// again until the next activation.
					if (ViewModel is null)
						return;

					this.OneWayBind(ViewModel, vm => vm.PageList, v => v.CmbPages.ItemsSource)
						.DisposeWith(disposable);
					this.OneWayBind(ViewModel, vm => vm.PageSizes, v => v.CmbPageSize.ItemsSource)
						.DisposeWith(disposable);
					this.Bind(ViewModel, vm => vm.PageSize, v => v.CmbPageSize.SelectedItem)
						.DisposeWith(disposable);
					this.Bind(ViewModel, vm => vm.CurrentPage, v => v.CmbPages.SelectedItem)
						.DisposeWith(disposable);
					// Turns the maximum page into text, so a value of 12 shows "of 12".
					this.OneWayBind(ViewModel, vm => vm.MaxPage, v => v.LblMaxPage.Text, x => $"of {x}")
						.DisposeWith(disposable);
					this.BindCommand(ViewModel, vm => vm.BackCommand, v => v.BtnBack)
						.DisposeWith(disposable);
					this.BindCommand(ViewModel, vm => vm.ForwardCommand, v => v.BtnForward)
						.DisposeWith(disposable);
					this.OneWayBind(ViewModel, x => x.SortDisplayStrings, v => v.CmbSortMemberPaths.ItemsSource)
						.DisposeWith(disposable);
					this.Bind(ViewModel, x => x.SortName, v => v.CmbSortMemberPaths.SelectedItem)
						.DisposeWith(disposable);
					this.OneWayBind(
							ViewModel,
							vm => vm.SortDirections,
							v => v.CmbSortDirections.ItemsSource
						)
						.DisposeWith(disposable);
					this.Bind(ViewModel, vm => vm.SortDirection, v => v.CmbSortDirections.SelectedItem)
						.DisposeWith(disposable);
				}
			);
		}
	}
}
