using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Evvofen.Beacon.Communication.Model;

namespace Evvofen.Beacon.Communication
{
    public class BeaconClient : IBeaconClient
    {
        /// <summary>
        /// Stored as the address's text form so that every URL can be concatenated from it
        /// directly.
        /// </summary>
        public string BeaconAddress { get; }
        public ushort RelayPort { get; }
        public ushort AudioServicePort { get; }

        /// <summary>
        /// Port for the /api relay calls unless the constructor is given another.
        /// </summary>
        public const ushort DefaultRelayPort = 1234;
        /// <summary>
        /// Port for the /audio calls unless the constructor is given another.
        /// </summary>
        public const ushort DefaultAudioServicePort = 7436;

        public BeaconClient(IPAddress beaconAddress, ushort relayPort = DefaultRelayPort, ushort audioServicePort = DefaultAudioServicePort)
        {
            BeaconAddress = beaconAddress.ToString();
            RelayPort = relayPort;
            AudioServicePort = audioServicePort;
        }

        public Task<List<Playlist>> GetPlaylistsAsync() =>
            new Url(string.Concat("http://", BeaconAddress, ":", RelayPort, "/api")).AppendPathSegment("Playlists")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .GetAsync()
                .ReceiveJson<List<Playlist>>();

        public Task InitiatePlaylistAsync(InitiatePlaylistMessage playlist) =>
            new Url(string.Concat("http://", BeaconAddress, ":", RelayPort, "/api")).AppendPathSegment("InitiatePlaylist")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Content-Type", "application/json")
                .PostJsonAsync(playlist);

        public Task ApplySettingsAsync(ApplySettingsMessage settings) =>
            new Url(string.Concat("http://", BeaconAddress, ":", RelayPort, "/api")).AppendPathSegment("ApplySettings")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Content-Type", "application/json")
                .PostJsonAsync(settings);

        /// <summary>
        /// Reads /api/CurrentFault and parses the reply as a JSON array of FaultRecord.
        /// </summary>
        public Task<List<FaultRecord>> GetCurrentFaultsAsync() =>
            new Url(string.Concat("http://", BeaconAddress, ":", RelayPort, "/api")).AppendPathSegment("CurrentFault")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .GetAsync()
                .ReceiveJson<List<FaultRecord>>();

        public Task CreateRouteAsync(AudioRoute audioRoute) =>
            new Url(string.Concat("http://", BeaconAddress, ":", AudioServicePort, "/audio")).AppendPathSegment("route")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .PostJsonAsync(audioRoute);

        /// <summary>
        /// A null device becomes the segment "0", the same as the default, so the DELETE goes to
        /// .../audio/route/0, while the JSON body carries the argument as passed.
        /// </summary>
        public Task DeleteRouteAsync(string destinationDevice = "0") =>
            new Url(string.Concat("http://", BeaconAddress, ":", AudioServicePort, "/audio/route")).AppendPathSegment(destinationDevice ?? "0")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .SendJsonAsync(HttpMethod.Delete, destinationDevice);

        public Task DeleteDefaultRouteAsync() =>
            new Url(string.Concat("http://", BeaconAddress, ":", AudioServicePort, "/audio")).AppendPathSegment("kill_default")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .PostAsync();

        /// <summary>
        /// Serialized as a JSON object whose keys are the dictionary's strings and whose values are
        /// the unsigned levels.
        /// </summary>
        public Task SetLevelsAsync(Dictionary<string, uint> levelMap) =>
            new Url(string.Concat("http://", BeaconAddress, ":", AudioServicePort, "/audio")).AppendPathSegment("levels")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .PostJsonAsync(levelMap);

        /// <summary>
        /// Only waits for the response: the body is neither parsed nor returned, so a caller learns
        /// just success or a Flurl exception.
        /// </summary>
        public Task GetVersion() =>
            new Url(string.Concat("http://", BeaconAddress, ":", AudioServicePort, "/audio")).AppendPathSegment("version")
                .WithTimeout(TimeSpan.FromSeconds(3))
                .WithHeader("Accept", "application/json")
                .GetAsync();


    }
}
