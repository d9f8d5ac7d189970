/*
 * A client-accessible domain service that reads the playlists of a beacon device at a given
 * address and port through the injected repository. It returns them as BeaconPlaylist entities.
 * The repository comes in through the constructor when the kernel resolves this service.
 */
namespace Evvofen.ObvoRa.SMC.Web.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Evvofen.ObvoRa.SMC.Web.Entities;
    using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;

    using OpenRiaServices.DomainServices.Hosting;
    using OpenRiaServices.DomainServices.Server;

    [EnableClientAccess()]
    public class BeaconService : DomainService
    {
        public BeaconService(IBeaconRepository beaconRepository)
        {
            this.BeaconRepository = beaconRepository;
        }


        private IBeaconRepository BeaconRepository { get; }


#pragma warning disable MA0011 // IFormatProvider is missing
        [Invoke()]
        public async Task<List<BeaconPlaylist>> GetPlaylists(string ipAddress, int port)
        {
            // After awaiting the repository, only Id, Description, HasDirection and HasText are
            // copied into each new entity, keeping the repository's order. An empty source gives
            // an empty list.
            return (await this.BeaconRepository.GetPlaylistsAsync(ipAddress, port)).Select(p => new BeaconPlaylist { Id = p.Id, Description = p.Description, HasDirection = p.HasDirection, HasText = p.HasText }).ToList();
        }
#pragma warning restore MA0011 // IFormatProvider is missing
    }
}
