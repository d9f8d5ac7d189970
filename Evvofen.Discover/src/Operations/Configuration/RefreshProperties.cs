/*
 * Offers an operation that refreshes all properties of every selected device. Each device's
 * RefreshAllPropertiesCommand is started on the thread pool, but a static semaphore shared by
 * every instance gates the refreshes. The method completes only once all of them have ended.
 */
using Evvofen.Discover.Resources;
using Evvofen.Discover.Resources.Icons.Svg;
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices;
using NuGet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Discover.Operations.Configuration
{
	public class RefreshProperties : DiscoverOperation
	{
#pragma warning disable CA1859 // Use concrete types when possible for improved performance
		public override SingleColorSvgImage Icon { get; } = null;

		private static readonly SemaphoreSlim PollLocker = DeviceViewModel.CreateDeviceSemaphore();
#pragma warning restore CA1859 // Use concrete types when possible for improved performance

		public RefreshProperties(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices)
		{
		}

		public override string ButtonCaption => ApplicationStrings.RefreshDetails;
		public override string Hint => ApplicationStrings.ttRefreshProperties;

		/// <summary>
		/// Enabled for any non-empty selection, and a null list gives false.
		/// </summary>
		protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices) => operableDevices?.Any() == true;

		public override async Task<bool> PerformOperationAsync(IList<DeviceViewModel> operableDevices)
		{
			await Task.WhenAll(operableDevices.Select(operableDevice => Task.Run(async () =>
			{
				await PollLocker.WaitAsync();
				try
				{
					// Awaiting the observable waits for the command to finish, so the semaphore
					// slot is held for the whole refresh. The finally releases the slot even if
					// the command throws.
					await Observable.GetAwaiter(operableDevice.RefreshAllPropertiesCommand.Execute());
				}
				finally
				{
					PollLocker.Release();
				}
			})));

			// True is returned once all refreshes have ended, and a failed refresh surfaces
			// instead as an exception from WhenAll.
			return true;
		}
	}
}
