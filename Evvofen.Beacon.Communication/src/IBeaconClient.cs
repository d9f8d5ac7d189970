using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Evvofen.Beacon.Communication.Model;

namespace Evvofen.Beacon.Communication
{
    /// <summary>
    /// Relay calls cover playlists, settings and faults; the rest target the audio service on a
    /// separate port.
    /// </summary>
    public interface IBeaconClient
    {
        /// <summary>
        /// Requests the list of playlists from the beacon.
        /// </summary>
        Task<List<Playlist>> GetPlaylistsAsync();

        /// <summary>
        /// Initiates an announcement using the selected playlist.
        /// </summary>
        Task InitiatePlaylistAsync(InitiatePlaylistMessage playlist);

        /// <summary>
        /// Applies the settings for bgm, video, paging and emergency volumes, as well as the codec for RTP communication.
        /// </summary>
        Task ApplySettingsAsync(ApplySettingsMessage settings);

        /// <summary>
        /// Gets all of the faults currently listed by the beacon.
        /// </summary>
        Task<List<FaultRecord>> GetCurrentFaultsAsync();

        /// <summary>
        /// Creates an audio route for live announcements.
        /// </summary>
        Task CreateRouteAsync(AudioRoute audioRoute);

        /// <summary>
        /// Deletes an audio route.
        /// </summary>
        Task DeleteRouteAsync(string destinationDevice);

        /// <summary>
        /// Kills the default route.
        /// </summary>
        Task DeleteDefaultRouteAsync();

        /// <summary>
        /// Sets the audio levels.
        /// </summary>
        Task SetLevelsAsync(Dictionary<string, uint> levelMap);

        /// <summary>
        /// Gets version information about the audio system.
        /// </summary>
        Task GetVersion();
    }
}
