/*
 * Holds the switch's labels, state and brushes. [Reactive] makes each setter raise the change
 * notifications that SwitchToggle's bindings follow.
 */
using System.Windows;
using System.Windows.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.Controls
{
	public enum DataGridSortDirection
	{
		Ascending,
		Descending,
	}

	public class SwitchToggleViewModel : ReactiveObject
	{
		[Reactive]
		public string OnText
		{
			get;
			set;
		}

		[Reactive]
		public string OffText
		{
			get;
			set;
		}

		[Reactive]
		public bool IsChecked
		{
			get;
			set;
		}

		[Reactive]
		public Brush OnColor
		{
			get;
			set;
		}

		[Reactive]
		public Brush OffColor
		{
			get;
			set;
		}

		public SwitchToggleViewModel()
		{
			OnText = "On";
			OffText = "Off";
			// Needs a running Application. A resource that is missing or is not a Brush leaves the
			// color null.
			OnColor = Application.Current.Resources["Green1Brush"] as Brush;
			OffColor = Application.Current.Resources["Gray2Brush"] as Brush;
		}
	}
}
