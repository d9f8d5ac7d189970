/*
 * Asks a classroom device over the network for its system type, firmware version and node ID, and
 * sets its node ID. Each call sends a request message to the device's IP and reads the reply.
 * Every operation wraps the blocking Send in Task.Run. The version and node ID results are cached
 * in Version and NodeID.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.Garrinor.Messages.Objects.AudioController;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	public abstract class ClassroomDevice<TMib> : CobranetDevice<TMib>, IIednetDevice, IDevice, INodeDevice
		where TMib : CobranetDspMib, new()
	{

		public abstract SystemTypes SystemTypeID { get; }

		public override Task<bool> VerifyDeviceTypeAsync()
		{
			return Task.Run(() =>
			{
				RequestNetworkStatusResponse msg = new RequestNetworkStatus().Send(IP.ToString(), this);
				// No reply is treated as "not this device type" rather than an error, so a silent
				// address simply fails verification.
				if (msg == null) { return false; }

				return msg.SystemType == SystemTypeID;
			});
		}

		public override Task<DeviceVersion> GetVersionAsync()
		{
			return Task.Run(() =>
			{
				RequestNetworkStatusResponse msg = new RequestNetworkStatus().Send(IP.ToString(), this);
				Version = DeviceVersion.Parse(msg.SoftwareVersion.ToString());
				return Version;
			});
		}

		public int NodeID { get; set; }

		public Task SetNodeIDAsync(int nodeID)
		{
			return Task.Run(() =>
			{
				SetDeviceID msg = new SetDeviceID()
				{
					DeviceID = (UInt16)nodeID
				};
				var response = msg.Send(IP.ToString(), this);
				if (response != null)
				{
					// NodeID changes only after the device answers; a null reply throws
					// TimeoutException and leaves the cached value as it was.
					NodeID = nodeID;
					return;
				}
				throw new TimeoutException();
			});
		}

		public Task<int> GetNodeIDAsync()
		{
			return Task.Run(() =>
			{
				GetDeviceID msg = new GetDeviceID();
				GetDeviceIDResponse response = msg.Send(IP.ToString(), this);
				if (response != null)
				{
					NodeID = response.DeviceID;
				}
				else
				{
					throw new TimeoutException();
				}
				return NodeID;
			});
		}
	}
}
