/*
 * Fetches playlists from a device at the given address and command port and copies them into the
 * communication model's Playlist type. An address that does not parse yields null, and errors from
 * the device call reach the caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Beacon;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using Playlist = Evvofen.Beacon.Communication.Model.Playlist;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
	public class BeaconDeviceBeaconRepository : IBeaconRepository
	{
		public async Task<List<Playlist>> GetPlaylistsAsync(string ipAddress, int commandPort)
		{
			IPAddress deviceAddress;
			if (IPAddress.TryParse(ipAddress, out deviceAddress))
			{
				// In an unchecked context the ushort cast keeps the low 16 bits, so a port of
				// 70000 becomes 4464.
				var lookHear = new LookHear(deviceAddress)
				{
					Port = (ushort)commandPort
				};
				var playlists = await lookHear.GetPlaylistsAsync();

				return playlists.Select(s => new Playlist()
				{
					Description = s.Description, HasDirection = s.HasDirection, HasText = s.HasText, Id = s.Id
				}).ToList();
			}

			return null;
		}
	}
}
