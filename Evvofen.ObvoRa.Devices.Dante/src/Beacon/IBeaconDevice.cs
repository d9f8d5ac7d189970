/*
 * Contract for a Beacon audio output device that lists its playlists and pushes all its settings
 * at once.
 */
using Evvofen.Beacon.Communication.Model;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Beacon;

public interface IBeaconDevice : IHasAudioOutputs<IBeaconChannel>, IDevice
{
    Task<IList<Playlist>> GetPlaylistsAsync();
    Task ApplyAllSettingsAsync();
}
