/*
 * Ignores the address and port and returns ten generated playlists after a five-second delay.
 */
using Evvofen.Beacon.Communication.Model;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Mock
{
    public class MockBeaconRepository : IBeaconRepository
    {
        public async Task<List<Playlist>> GetPlaylistsAsync(string ipAddress, int port)
        {
            await Task.Delay(TimeSpan.FromSeconds(5));
            // Ids run from 1 to 10. HasText is set for even ids and HasDirection for multiples of
            // 4, so ids 4 and 8 have both and id 6 has text only.
            return Enumerable.Range(1, 10)
                .Select(i => new Playlist
                {
                    Id = i,
                    Description = $"Playlist {i}",
                    HasDirection = i % 4 == 0,
                    HasText = i % 2 == 0
                })
                .ToList();
        }
    }
}
