/*
 * Exposes the named device operations one by one and also as a single sequence.
 * InitializeOperations receives the stream of selected device sets that the operations work from.
 */
using System;
using System.Collections.Generic;
using Evvofen.Discover.Operations;
using Evvofen.Discover.Operations.Configuration;
using Evvofen.Discover.ViewModels;

namespace Evvofen.Discover.Repositories.Operations
{
	public interface IOperationsStore
	{
		WebConfigure WebConfigureOperation { get; }
		Reboot RebootOperation { get; }
		DevicesLog DeviceLogOperation { get; }
		UpdateFirmware UpdateFirmwareOperation { get; }
		Locate LocateOperation { get; }
		DeleteKeys DeleteKeysOperation { get; }
		IEnumerable<IDiscoverOperation> Operations { get; }
		RefreshProperties RefreshPropertiesOperation { get; }

		void InitializeOperations(IObservable<IEnumerable<DeviceViewModel>> selectionChanged);
	}
}
