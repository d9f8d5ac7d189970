/*
 * Runs an operation by creating windows from the supplied factory and showing each one owned by
 * the main window. A window is shown modally, side by side, or as a single tracked window. In
 * tracked mode, the previous window is closed before the new one opens. The call then does not
 * finish until the new window closes, and closing it refreshes every device's properties.
 */
using DynamicData;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows;
using static Evvofen.Discover.Resources.ApplicationStrings;

namespace Evvofen.Discover.Operations {
	public abstract class PopupDiscoverOperation<TPopupWindow>(
		IObservable<IEnumerable<DeviceViewModel>>
			operableDevices, Func<IEnumerable<DeviceViewModel>, IList<TPopupWindow>> popupFactory) : DiscoverOperation(operableDevices) where TPopupWindow : Window {
		protected bool ShowParallel {
			get;
			set;
		} = false;

		public override string MenuCaption {
			get => ButtonCaption + "...";
		}

		private TPopupWindow? MyForm {
			get;
			set;
		}

		protected bool ShowModal {
			get;
			set;
		} = false;

		private Func<IEnumerable<DeviceViewModel>, IList<TPopupWindow>> PopupFactory {
			get;
		} = popupFactory;

		public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> devices) {
			bool performed = false;
			// Checked again here because the method is public and can be called without the
			// command's guard.
			if(!IsValid) {
				return false;
			}

			foreach(TPopupWindow form in PopupFactory(devices)) {
				form.Owner = MainWindow.Instance;
				if(ShowModal) {
					form.ShowDialog();
				} else if(ShowParallel) {
					form.Show();
				} else {
					this.MyForm?.Close();
					this.MyForm = form;
					this.MyForm.Show();
					bool closed = false;
					this.MyForm.Closed += async (_, _) => {
						closed = true;
						foreach(DeviceViewModel device in devices) await device.RefreshAllPropertiesCommand.Execute();
					};
					// Polls every five seconds, so the task can finish up to five seconds after
					// the window closes.
					await Task.Run(async () => {
						while(!closed)
							await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
					});
				}

				performed = true;
			}

			return performed;
		}
	}
}
