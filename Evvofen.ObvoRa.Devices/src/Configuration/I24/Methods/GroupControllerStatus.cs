/*
 * Sends a group configuration for a controller, covering the main and backup announcement
 * managers, their addresses and network settings. The constructor fixes the method ID and eleven
 * send slots. Both ExecuteAsync overloads pack their arguments into a collection in that same slot
 * order and send it with tstat_ACK and mstat_NEVER_ACK. No reply slots are registered, and the
 * returned Task carries no result.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
	/// <summary>
	/// Configures a group within a controller and optionally announce the AND/OR in that group.
	/// </summary>
	public class GroupControllerStatus : I24Method
	{
		public GroupControllerStatus()
		{
			// ID is assigned in the constructor rather than through an override, so every instance
			// carries the same method ID.
			ID = (aesMETHOD_ID)"3m103";
			addSendParameter("Group Number", UBYTE.TypeID);
			addSendParameter("Controller Status Request", UBYTE.TypeID);
			addSendParameter("Backup Main Flag", BOOLEAN.TypeID);
			addSendParameter("Main ACS Announcement Manager", aesOBJECT_ADDR.TypeID);
			addSendParameter("Main ACS IP Address", 74);
			addSendParameter("Backup ACS Announcement Manager", aesOBJECT_ADDR.TypeID);
			addSendParameter("Backup IP Address", 74);
			addSendParameter("ACS Subnet Mask", 74);
			addSendParameter("ACS Default IP Gateway", 74);
			addSendParameter("ACS Type", UBYTE.TypeID);
			addSendParameter("Reset Announce State", BOOLEAN.TypeID);
		}

		public Task ExecuteAsync(
			byte groupNumber,
			byte controllerStatusRequest,
			bool backupMainFlag,
			aesOBJECT_ADDR mainAcsAnncManager,
			uint mainAcsIPAddress,
			aesOBJECT_ADDR backupAcsAnncManager,
			uint backupAcsIPAddress,
			uint acsSubnetMask,
			uint acsDefaultGateway,
			byte acsType,
			bool resetAnnounceState)
		{
			// The order here must match the eleven addSendParameter calls in the constructor and
			// the collection in the other overload. Moving one entry shifts every later value onto
			// the wrong slot type.
			var parameters = new Collection<I24DataType>
			{
				(UBYTE)groupNumber,
				(UBYTE)controllerStatusRequest,
				(BOOLEAN)backupMainFlag,
				mainAcsAnncManager,
				(aesTRANSPORT_ADDR)mainAcsIPAddress,
				backupAcsAnncManager,
				(aesTRANSPORT_ADDR)backupAcsIPAddress,
				(aesTRANSPORT_ADDR)acsSubnetMask,
				(aesTRANSPORT_ADDR)acsDefaultGateway,
				(UBYTE)acsType,
				(BOOLEAN)resetAnnounceState
			};

			return ExecuteAsync(parameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
		}

		public Task ExecuteAsync(
			System.Net.IPAddress ip,
			ushort deviceHandle,
			ushort objectHandle,
			byte groupNumber,
			byte controllerStatusRequest,
			bool backupMainFlag,
			aesOBJECT_ADDR mainAcsAnncManager,
			uint mainAcsIPAddress,
			aesOBJECT_ADDR backupAcsAnncManager,
			uint backupAcsIPAddress,
			uint acsSubnetMask,
			uint acsDefaultGateway,
			byte acsType,
			bool resetAnnounceState

			)
		{
			// The packing is the same as in the first overload; the only difference is that the
			// message is addressed to the given IP, device handle and object handle.
			var parameters = new Collection<I24DataType>
			{
				(UBYTE)groupNumber,
				(UBYTE)controllerStatusRequest,
				(BOOLEAN)backupMainFlag,
				mainAcsAnncManager,
				(aesTRANSPORT_ADDR)mainAcsIPAddress,
				backupAcsAnncManager,
				(aesTRANSPORT_ADDR)backupAcsIPAddress,
				(aesTRANSPORT_ADDR)acsSubnetMask,
				(aesTRANSPORT_ADDR)acsDefaultGateway,
				(UBYTE)acsType,
				(BOOLEAN)resetAnnounceState
			};

			return ExecuteAsync(ip, deviceHandle, objectHandle, parameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
		}
	}
}
