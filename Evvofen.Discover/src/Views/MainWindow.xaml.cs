/*
 * Connects the main device-discovery window to its MainViewModel through ReactiveUI bindings. The
 * bindings are created each time the window activates and are disposed with that activation. The
 * constructor takes or resolves the view model and publishes the window as a static instance. The
 * activation block then binds scanning state, adapters, operation buttons, filtering, paging,
 * column visibility and notifications. Sorting belongs to the pager view model: clicks on grid
 * headers are forwarded to it, and changes to its sort name or direction redraw the column arrows.
 * Handlers on the device collection keep each device's checkbox, multi-row selection and the
 * select-all checkbox in step, and closing the window stops polling and the BootP server and
 * cancels the token.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Evvofen.Discover.Resources;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Notifications;
using ReactiveUI;
using System.Diagnostics;
using System.Reactive.Concurrency;
using MahApps.Metro.Controls;
using Splat;
using Xceed.Wpf.AvalonDock.Controls;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCellInfo = System.Windows.Controls.DataGridCellInfo;
using DataGridColumn = System.Windows.Controls.DataGridColumn;
using DataGridSortingEventArgs = System.Windows.Controls.DataGridSortingEventArgs;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using UserControl = System.Windows.Controls.UserControl;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Evvofen.Discover.Views;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow 
{
		/// <summary>
		/// Cancelled once, in the Closing subscription; nothing else in this class reads it.
		/// </summary>
		private readonly CancellationTokenSource _programCancelToken =
				new CancellationTokenSource();
		/// <summary>
		/// Parameterless entry point. It resolves MainViewModel from the Splat locator and throws
		/// InvalidOperationException if none is registered, so the window never runs with a null
		/// view model.
		/// </summary>
		public MainWindow() : this(Locator.Current.GetService<MainViewModel>() ??
			throw new InvalidOperationException("Must provide MainViewModel")
		)
		{
				
		}


		/// <summary>
		/// Instance of the window
		/// </summary>
		public static MainWindow Instance { get; private set; } = null!;
        
		/// <summary>
		/// Window initialization with injected ViewModel
		/// </summary>
		/// <param name="vm"></param>
		public MainWindow(MainViewModel vm)
		{
				// Assigned on every construction, so Instance always refers to the most recently
				// created window.
				Instance = this;
				// Both are set: ViewModel feeds the ReactiveUI bindings below, and DataContext
				// serves ordinary XAML bindings.
				ViewModel = vm;
				DataContext = vm;

				// Creates the named controls (ScanButton, DevicesGrid and so on) that the
				// activation block binds to.
				InitializeComponent();
				WindowStartupLocation = WindowStartupLocation.CenterScreen;

				// ReactiveUI runs this block on each activation and disposes everything registered
				// with DisposeWith(disposed) on deactivation, so re-activation does not stack
				// duplicate bindings.
				this.WhenActivated(async disposed =>
				{
						#region Bindings

						// Binds to the main window's title. This displays the app version in the title.
						this.OneWayBind(ViewModel,
								vm => vm.AppVersion,
								x => x.Title,
								d => $"PelneTor Discover v{d}")
								.DisposeWith(disposed);

						// Bind to scan button
						this.OneWayBind(ViewModel,
								vm => vm.ToggleScanningCommand,
								x => x.ScanButton.Command)
								.DisposeWith(disposed);

						// Hide the start scan icon when scanning. 
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.IcnStartScan.Visibility,
								d => d ? Visibility.Collapsed : Visibility.Visible)
								.DisposeWith(disposed);
						// Mirrors the previous binding, so exactly one of the two scan icons is
						// visible for any DiscoverDevices value.
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.IcnStopScan.Visibility,
								d => d ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);

						// Change label text dependent on scanning status
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.LblScanStatus.Text,
								d => d ? ApplicationStrings.StopScan.ToUpper() : ApplicationStrings.StartScan.ToUpper())
								.DisposeWith(disposed);

						// Change the button background dependent on scanning status
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.ScanButton.Background,
								d => d ? Application.Current.Resources["Gray1Brush"] as System.Windows.Media.Brush : Application.Current.Resources["Green1Brush"] as System.Windows.Media.Brush)
								.DisposeWith(disposed);


						this.OneWayBind(ViewModel,
								vm => vm.GuiAdapters,
								x => x.AdapterList.ItemsSource)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.CurrentlySelectedGuiAdapter.Description,
								x => x.AdapterList.ToolTip)
								.DisposeWith(disposed);
						// Two-way: picking an adapter in the list updates
						// CurrentlySelectedGuiAdapter, and setting that property in the view model
						// moves the list selection.
						this.Bind(ViewModel,
								vm => vm.CurrentlySelectedGuiAdapter,
								x => x.AdapterList.SelectedItem)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OpenNetworkPropertiesCommand,
								x => x.NetworkSettingsButton.Command)
								.DisposeWith(disposed);
						// The operation object itself becomes the button's Content, so the button
						// shows it through its template or its ToString.
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.WebConfigureOperation,
								x => x.WebConfigureButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.RebootOperation,
								x => x.RebootButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.UpdateFirmwareOperation,
								x => x.UpdateFirmwareButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.DeviceLogOperation,
								x => x.DeviceLogButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.LocateOperation,
								x => x.LocateButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.OperationsStore.DeleteKeysOperation,
								x => x.DeleteKeysButton.Content)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.ImportCommand,
								x => x.ImportButton.Command)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.ExportCommand,
								x => x.ExportButton.Command)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.EventLogCommand,
								x => x.EventLogButton.Command)
								.DisposeWith(disposed);
						// Two-way, so typing updates DeviceFilter and clearing it in the view
						// model empties the box.
						this.Bind(ViewModel,
								vm => vm.DeviceFilter,
								x => x.SearchTextBox.Text)
								.DisposeWith(disposed);
						// BindCommand also ties the clear button's enabled state to the command's
						// CanExecute.
						this.BindCommand(ViewModel,
								vm => vm.ClearFilterCommand,
								v => v.BtnClearFilter)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.CurrentStatus,
								x => x.SbStatus.Text)
								.DisposeWith(disposed);
						// For example, a DeviceCount of 12 shows "Found 12 devices."
						this.OneWayBind(ViewModel,
								vm => vm.DeviceCount,
								x => x.LblDeviceCount.Text,
								x => $"Found {x} devices.")
								.DisposeWith(disposed);
						// Hidden rather than Collapsed keeps the layout space reserved, so nearby
						// elements do not shift when scanning starts or stops.
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.ProgressScan.Visibility,
								a => a ? Visibility.Visible : Visibility.Hidden)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.DiscoverDevices,
								x => x.LblScanStarted.Visibility,
								a => a ? Visibility.Visible : Visibility.Hidden)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.SelectionCount,
								x => x.SbSelectionCount.Text,
								x => $"Selected: {x}")
								.DisposeWith(disposed);
						// The event log button turns red while HasErrors is true and gray
						// otherwise.
						this.OneWayBind(ViewModel,
							vm => vm.HasErrors,
							v => v.EventLogButton.Background,
							e => e ? Application.Current.Resources["Red1Brush"] as System.Windows.Media.Brush : Application.Current.Resources["Gray1Brush"] as System.Windows.Media.Brush);
						// The pager control and the grid share one PagerViewModel, and the grid
						// shows only the current page from PagedItemsSource.
						this.OneWayBind(ViewModel,
								vm => vm.PagerViewModel,
								x => x.PagerControl.ViewModel)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.PagerViewModel.PagedItemsSource,
								x => x.DevicesGrid.ItemsSource)
								.DisposeWith(disposed);

						// Draws the arrows once for the sort already in effect; after that, only
						// pager sort changes redraw them.
						UpdateSortIndicators();
						ViewModel.PagerViewModel.PropertyChanged += (_, e) =>
						{
								// Other pager properties, such as page changes, are ignored, so
								// the grid is not refreshed for them.
								if (e.PropertyName != nameof(PagerViewModel.SortName) &&
								    e.PropertyName != nameof(PagerViewModel.SortDirection))
										return;

								UpdateSortIndicators();
						};
						// Gives every header that already has a context menu the view model's
						// column list. Only headers present in the visual tree at activation are
						// reached.
						foreach (var header in DevicesGrid.FindVisualChildren<System.Windows.Controls.Primitives.DataGridColumnHeader>())
						{
								if (header.ContextMenu == null) continue;
								header.ContextMenu.ItemsSource = ViewModel.ColumnList;
						}

						// Tri-state: SetButtonState writes true, false or null to AllSelection,
						// which shows as checked, unchecked or indeterminate.
						this.Bind(ViewModel,
								vm => vm.AllSelection,
								x => x.ChkSelectAll.IsChecked)
								.DisposeWith(disposed);

						// Each proxy's visibility follows Columns[key].IsVisible, so each string
						// key here must match an entry in Columns.
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Type"].IsVisible,
								x => x.TypeVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Model"].IsVisible,
								x => x.ModelVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Hostname"].IsVisible,
								x => x.HostnameVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["IP"].IsVisible,
								x => x.IpVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Netmask"].IsVisible,
								x => x.NetmaskVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Description"].IsVisible,
								x => x.DescriptionVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["KernelVersion"].IsVisible,
								x => x.KernelVersionVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Status"].IsVisible,
								x => x.StatusVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["MicNumber"].IsVisible,
								x => x.MicNumberVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["GroupNumber"].IsVisible,
								x => x.GroupNumberVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Version"].IsVisible,
								x => x.VersionVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Mac"].IsVisible,
								x => x.MacAddressVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Location"].IsVisible,
								x => x.LocationVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Uptime"].IsVisible,
								x => x.UptimeVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
								vm => vm.Columns["Locate"].IsVisible,
								x => x.LocateVisibleProxy.Visibility,
								x => x ? Visibility.Visible : Visibility.Collapsed)
								.DisposeWith(disposed);

						this.OneWayBind(ViewModel,
							vm => vm.HasNotifications,
							x => x.NotificationBadge.Visibility)
							.DisposeWith(disposed);
						// Clicking the badge runs ToggleNotificationsCommand, and the resulting
						// NotificationsOpen value opens or closes the popup.
						this.BindCommand(ViewModel,
							vm => vm.ToggleNotificationsCommand,
							v => v.NotificationBadge)
							.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
							vm => vm.NotificationList,
							v => v.NotificationList.ItemsSource)
							.DisposeWith(disposed);
						this.OneWayBind(ViewModel,
							vm => vm.NotificationsOpen,
							v => v.NotificationPopup.IsOpen)
							.DisposeWith(disposed);
						#endregion

						// Builds a fresh context menu every time the Operations property is
						// replaced.
						ViewModel
							.WhenAnyValue(viewModel => viewModel.Operations)
							.Subscribe(operations =>
							{
									// Prevent possible exceptions in UI
									operations = operations is not null ? operations.ToList() : [];

									// Because a null Operations becomes an empty list, the menu
									// and the enabled state are always computed from a real
									// sequence.
									ContextMenu contextMenu = new();
									// Build operations list
									foreach (var operation in operations)
									{
											// Tag keeps the operation reachable from the item.
											// IsChecked marks a CollectKey whose key is already
											// stored, and Visibility hides items whose command
											// cannot run with a null parameter.
											MenuItem mnu = new()
											{
													Header = operation.MenuCaption,
													ToolTip = operation.Hint,
													Tag = operation,
													Command = operation.Command,
													IsChecked = KeyIsCollectedBool(operation),
													Visibility = operation.Command.CanExecute(null) ? Visibility.Visible : Visibility.Collapsed
											};

											// Keeps the item's visibility in step with later
											// CanExecute changes of the same command.
											operation.Command.CanExecuteChanged += (_, _) =>
											{
													mnu.Visibility = operation.Command.CanExecute(null) ? Visibility.Visible : Visibility.Collapsed;
											};

											contextMenu.Items.Add(mnu);
									}

									// With three operations the menu holds 4 items, and the
									// separator at index 3 is removed again. With none, the count
									// is 1, so the menu holds only the separator.
									contextMenu.Items.Add(new Separator());
									//Remove last separator
									if (contextMenu.Items.Count > 1) contextMenu.Items.RemoveAt(contextMenu.Items.Count - 1); //Remove last separator

									OperationsButton.ContextMenu = contextMenu;
									// Disabled when there are no operations, so
									// OperationsButton_OnClick cannot open the menu.
									OperationsButton.IsEnabled = operations.Any();
							}).DisposeWith(disposed);

						//Makes sure changing ObservableCollection instances will get the events of INotifyPropertyChanged
						ViewModel.DeviceList.CollectionChanged += (_, e) =>
						{
								// Each added device gets the DeviceSelected handler and each
								// removed device loses it; afterwards the select-all state is
								// recomputed.
								if (e.NewItems != null)
								{
										foreach (var item in e.NewItems.OfType<DeviceViewModel>())
												item.PropertyChanged += DeviceSelected;
								}
								if (e.OldItems != null)
								{
										foreach (var item in e.OldItems.OfType<DeviceViewModel>())
												item.PropertyChanged -= DeviceSelected;
								}

								SetButtonState();
						};

						// Drops on the grid are passed with their raw DragEventArgs to
						// DragImportCommand.
						Observable.FromEventPattern<DragEventArgs>(DevicesGrid, "Drop")
								.Subscribe(async e => { await ViewModel.DragImportCommand.Execute(e.EventArgs); })
								.DisposeWith(disposed);

						// Shutdown order: stop device polling, stop the BootP server, then cancel
						// the window's token.
						this.Events().Closing
								.Subscribe(_ =>
								{
										ViewModel?.StopPolling();
										ViewModel?.StopBootPServer();
										_programCancelToken.Cancel();
								})
								.DisposeWith(disposed);
						// Awaited after all bindings are registered, so the update check runs on
						// every activation with the UI already wired.
						await ViewModel.CheckForUpdatesCommand.Execute();
				});
				return;

		}

		//Ugly, but will work. The correct way would be using a binding converter, which 
		//I don't have time to code.
		private static bool KeyIsCollectedBool(Operations.IDiscoverOperation operation)
		{
				try
				{
						// Looks under LocalApplicationData\Keys for a file named by the device
						// MAC. The result is true only for a CollectKey operation with exactly one
						// operable device whose file exists.
						var collectedKeysPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Keys");
						return operation is Operations.Configuration.CollectKey && operation.OperableDevices?.Count == 1 && System.IO.File.Exists(System.IO.Path.Combine(collectedKeysPath, operation.OperableDevices[0].RealDevice.Mac));
				}
				catch (Exception)
				{
						// Any failure, such as a missing RealDevice or an invalid path character,
						// leaves the menu item unchecked instead of breaking menu construction.
						return false;
				}
		}
		/// <summary>
		/// CollectionViewSource filter that admits only atmosphere accessory items.
		/// </summary>
		private void AtmosphereAccessory_Filter(object sender, FilterEventArgs e)
		{
				e.Accepted = e.Item is ViewModels.Subunits.AtmosphereAccessoryViewModel;
		}



		/// <summary>
		/// Every selection change clears the sending grid's cell selection; senders that are not
		/// DataGrids are ignored.
		/// </summary>
		private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
				(sender as DataGrid)?.UnselectAllCells();
		}

		/// <summary>
		/// Admits only Dante module items into its view.
		/// </summary>
		private void DanteModules_Filter(object sender, FilterEventArgs e)
		{
				e.Accepted = e.Item is ViewModels.Subunits.DanteModuleViewModel;

		}

		/// <summary>
		/// Admits only Cobranet module items into its view.
		/// </summary>
		private void CobranetModules_OnFilter(object sender, FilterEventArgs e)
		{
				e.Accepted = e.Item is ViewModels.Subunits.CobranetModuleViewModel;
		}



		/// <summary>
		/// Opens the menu built in the Operations subscription; a button without a context menu
		/// does nothing.
		/// </summary>
		private void OperationsButton_OnClick(object sender, RoutedEventArgs e)
		{
				if (sender is not Button { ContextMenu: { } mnu }) return;
				mnu.IsOpen = true;
		}

		private void DevicesGrid_OnSorting(object sender, DataGridSortingEventArgs e)
		{
				if (ViewModel is null) return;
				// The header text is the sort key, so it must match an entry of
				// SortDisplayStrings, ignoring case.
				var sortPath = e.Column.Header.ToString();
				// The sort is applied on the next main-thread pass rather than inside this
				// handler, so it runs after the grid has finished its own sorting step. The pager
				// owns the real sort order, and UpdateSortIndicators() later rewrites the column arrows to match it.
				RxApp.MainThreadScheduler.Schedule(() =>
				{
						// Switching columns selects the matching display string (null if none
						// matches) and resets to Ascending; for example, clicking "IP" while
						// sorted by Hostname gives IP ascending. Clicking the current column
						// copies the grid's direction for that column.
						if (!string.Equals(ViewModel.PagerViewModel.SortName, sortPath, StringComparison.CurrentCultureIgnoreCase))
						{
								ViewModel.PagerViewModel.SortName = ViewModel.PagerViewModel.SortDisplayStrings.FirstOrDefault(s => string.Equals(s, sortPath, StringComparison.CurrentCultureIgnoreCase));
								ViewModel.PagerViewModel.SortDirection = Controls.DataGridSortDirection.Ascending;
						}
						else 
							ViewModel.PagerViewModel.SortDirection = e.Column.SortDirection is ListSortDirection.Descending ? Controls.DataGridSortDirection.Descending : Controls.DataGridSortDirection.Ascending;

				});
		}

		/// <summary>
		/// Puts an arrow only on the column whose header matches SortName, ignoring case, and
		/// clears it on all others. Refresh then makes the grid re-read its items.
		/// </summary>
		private void UpdateSortIndicators()
		{
				foreach (var c in DevicesGrid.Columns)
				{
						if (string.Equals(c.Header?.ToString(), ViewModel.PagerViewModel.SortName, StringComparison.InvariantCultureIgnoreCase))
						{
								c.SetValue(DataGridColumn.SortDirectionProperty, ViewModel.PagerViewModel.SortDirection is Controls.DataGridSortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
						}
						else
						{
								c.SetValue(DataGridColumn.SortDirectionProperty, null);
						}
				}
				DevicesGrid.Items.Refresh();
		}

		/// <summary>
		/// A row click flips the device's IsSelected; DeviceSelected then copies that value to
		/// every highlighted row.
		/// </summary>
		private void DataGridRow_MouseButtonDown(object sender, MouseButtonEventArgs e)
		{
				if (sender is not DataGridRow { Item: DeviceViewModel dev }) return;
				dev.IsSelected = !dev.IsSelected;
		}

		/// <summary>
		/// Only devices passing DevicesFilter count. With 3 visible devices and 2 selected the
		/// result is null; with no visible devices All is vacuously true, so AllSelection becomes
		/// true.
		/// </summary>
		private void SetButtonState()
		{
				var filtered = ViewModel!.DeviceList
						.Where(f => ViewModel.DevicesFilter.Invoke(f))
						.ToList();

				// Determine if all devices are selected or not selected.
				if (filtered.All(f => f.IsSelected))
						ViewModel.AllSelection = true;
				else if (filtered.All(f => !f.IsSelected))
						ViewModel.AllSelection = false;
				else ViewModel.AllSelection = null;
		}
		/// <summary>
		/// Process individual device checkboxes
		/// </summary>
		/// <param name="deviceSelected"></param>
		/// <param name="propChanged"></param>
		private void DeviceSelected(object deviceSelected, PropertyChangedEventArgs propChanged)
		{
				// Reacts only to IsSelected. The new value is copied to every row highlighted in
				// the grid, so checking one highlighted row checks them all, and then the
				// select-all state is recomputed.
				if (propChanged.PropertyName != nameof(DeviceViewModel.IsSelected) || deviceSelected is not DeviceViewModel dev) return;
				foreach (var t in DevicesGrid.SelectedItems.OfType<DeviceViewModel>())
				{
						t.IsSelected = dev.IsSelected;
				}

				SetButtonState();
		}
}
