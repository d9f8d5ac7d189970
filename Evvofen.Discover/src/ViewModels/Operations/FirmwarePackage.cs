/*
 * Holds one firmware component's file, display name, type, hash and update order as bindable
 * properties for the firmware list.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Operations
{
	public class FirmwarePackage : ReactiveObject
	{
		#region Properties

		[Reactive]
		public string FilePath { get; set; }

		[Reactive]
		public string Name { get; set; }

		[Reactive]
		public int UpdateOrder { get; set; }

		[Reactive]
		public string PackageType { get; set; }

		[Reactive]
		public string Hash { get; set; }

		#endregion
	}
}
