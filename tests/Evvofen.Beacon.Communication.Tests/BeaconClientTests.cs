using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Evvofen.Beacon.Communication.Model;
using Flurl.Http;
using Xunit;

namespace Evvofen.Beacon.Communication.Tests
{
    public class BeaconClientTests
    {
        [Fact]
        public async Task GetPlaylistsAsync_ReadsThePlaylistsOfTheRelayApi()
        {
            using (var beacon = new BeaconStandIn { ResponseBody = "[{\"Id\":4,\"Description\":\"Fire\",\"HasText\":true,\"HasDirection\":false}]" })
            {
                var client = new BeaconClient(IPAddress.Loopback, relayPort: beacon.Port);

                var playlists = await client.GetPlaylistsAsync();

                var playlist = Assert.Single(playlists);
                Assert.Equal(4, playlist.Id);
                Assert.Equal("Fire", playlist.Description);
                Assert.True(playlist.HasText);
                Assert.Equal(("GET", "/api/Playlists"), (beacon.Requests[0].Method, beacon.Requests[0].Path));
            }
        }

        [Fact]
        public async Task ApplySettingsAsync_PostsTheSettingsToTheRelayApi()
        {
            using (var beacon = new BeaconStandIn())
            {
                var client = new BeaconClient(IPAddress.Loopback, relayPort: beacon.Port);

                await client.ApplySettingsAsync(new ApplySettingsMessage { Name = "Lobby", PagingLevel = 12 });

                var request = Assert.Single(beacon.Requests);
                Assert.Equal(("POST", "/api/ApplySettings"), (request.Method, request.Path));
                Assert.Contains("\"Name\":\"Lobby\"", request.Body);
                Assert.Contains("\"PagingLevel\":12", request.Body);
            }
        }

        [Fact]
        public async Task SetLevelsAsync_PostsTheLevelMapToTheAudioService()
        {
            using (var beacon = new BeaconStandIn())
            {
                var client = new BeaconClient(IPAddress.Loopback, audioServicePort: beacon.Port);

                await client.SetLevelsAsync(new Dictionary<string, uint> { ["zone1"] = 40 });

                var request = Assert.Single(beacon.Requests);
                Assert.Equal(("POST", "/audio/levels"), (request.Method, request.Path));
                Assert.Equal("{\"zone1\":40}", request.Body);
            }
        }

        [Fact]
        public async Task DeviceError_FailsTheTask()
        {
            using (var beacon = new BeaconStandIn { StatusCode = 500 })
            {
                var client = new BeaconClient(IPAddress.Loopback, relayPort: beacon.Port);

                var error = await Assert.ThrowsAsync<FlurlHttpException>(() => client.GetCurrentFaultsAsync());
                Assert.Equal(500, error.StatusCode);
            }
        }
    }
}
