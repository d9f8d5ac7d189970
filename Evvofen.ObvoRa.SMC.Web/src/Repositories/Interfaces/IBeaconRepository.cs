/*
 * Asynchronously fetches the playlists from a device, reached by IP address and command port.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.Beacon.Communication.Model;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IBeaconRepository
    {
        Task<List<Playlist>> GetPlaylistsAsync(string ipAddress, int commandPort);
    }
}
