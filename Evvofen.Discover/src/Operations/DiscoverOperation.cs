/*
 * Base for selection-driven operations. The incoming stream of selected devices becomes the
 * OperableDevices property; that property drives IsValid, and IsValid enables Command. Subclasses
 * supply the captions, a hint, the validity test and the work itself. Executing Command runs
 * PerformOperationAsync on the current OperableDevices. The Options collection is registered for
 * cross-thread binding under its own lock.
 */
using DynamicData;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Evvofen.Discover.Operations {
	public abstract class DiscoverOperation : ReactiveUI.ReactiveObject, IDiscoverOperation {
		private readonly ReactiveUI.ObservableAsPropertyHelper<bool> _isValidPropertyHelper;

		private readonly ReactiveUI.ObservableAsPropertyHelper<IList<DeviceViewModel>>
			_operableDevicesHelper;

		private readonly object _optionLocker = new();

		public
			ObservableCollection<IDiscoverOperationOption> Options { get; } = new();

		protected DiscoverOperation(IObservable<IEnumerable<DeviceViewModel>> operableDevices) {
			// Each emitted sequence is turned into a list, so the validity check and the operation
			// see a fixed snapshot.
			_operableDevicesHelper = operableDevices
				.Select(v => v.ToList())
				.ToProperty(this, x => x.OperableDevices);
			BindingOperations.EnableCollectionSynchronization(Options, _optionLocker);
			// A null or empty selection is ruled invalid before subclasses are asked, so
			// IsValidInternal never receives an empty list from here.
			_isValidPropertyHelper = this.WhenAnyValue(x => x.OperableDevices)
				.Select(o => o != null && o.Any() && IsValidInternal(o))
				.ToProperty(this, x => x.IsValid);

			IObservable<bool> isValid = this.WhenAnyValue(x => x.IsValid);
			Command = ReactiveUI.ReactiveCommand.CreateFromTask<bool>(async () => await PerformOperationAsync(OperableDevices).ConfigureAwait(false), isValid);
		}

		public ReactiveUI.ReactiveCommand<Unit, bool> Command {
			get;
		}

		public abstract string ButtonCaption {
			get;
		}

		public bool IsValid {
			get => _isValidPropertyHelper.Value;
		}

		public IList<DeviceViewModel> OperableDevices {
			get => _operableDevicesHelper.Value;
		}

		ICommand IDiscoverOperation.Command {
			get => Command;
		}

		public virtual Color NormalColor {
			// Throws if the resource key is missing or does not hold a Color.
			get => (Color)Application.Current.Resources["Blue2"]!;
		}

		public Brush NormalColorBrush {
			get => new SolidColorBrush(NormalColor);
		}

		public virtual string MenuCaption {
			get => ButtonCaption;
		}

		public virtual SingleColorSvgImage?
			Icon {
			get => null;
		}

		public abstract string Hint {
			get;
		}

		[ReactiveUI.Fody.Helpers.ReactiveAttribute]
		public bool IsChecked { get; set; } = false;

		public abstract Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices);

		/// <summary>
		/// Returns false by default, so an operation that does not override it is never enabled.
		/// </summary>
		protected virtual bool IsValidInternal(IList<DeviceViewModel> operableDevices) {
			return false;
		}
	}
}
