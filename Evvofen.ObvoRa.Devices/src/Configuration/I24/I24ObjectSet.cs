/*
 * Holds a device's objects by handle. Initialize creates the device manager, adds it under its own
 * handle, and points every held object at the device.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
	public class I24ObjectSet<TDeviceManagerObject> : II24ObjectSet<TDeviceManagerObject> where TDeviceManagerObject : DeviceManager, new()
	{
		public TDeviceManagerObject DeviceManager { get; protected set; }
		DeviceManager II24ObjectSet.DeviceManager => DeviceManager;

		public Dictionary<Int32, I24Object> Objects { get; } = new Dictionary<Int32, I24Object>();

		public I24Object this[Int32 objHandle]
		{
			get
			{
				// A missing handle throws KeyNotFoundException with this message.
				if ( Objects.ContainsKey( objHandle ) ) return Objects[objHandle];
				throw new KeyNotFoundException( "Key not found, it may not be implemented" );
			}
		}

		public void Initialize( II24Destination device )
		{
			DeviceManager = new TDeviceManagerObject
			{
				Device = device
			};
			// Dictionary.Add throws ArgumentException if the manager's handle is already a key,
			// for example when Initialize runs again and the new manager has the same handle.
			Objects.Add( DeviceManager.Handle, DeviceManager );
			foreach ( var obj in Objects.Values )
				obj.Device = device;
		}
	}
}
