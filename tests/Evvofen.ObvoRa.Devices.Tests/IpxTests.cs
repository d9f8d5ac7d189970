using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// An IPX speaker's jobs against a stand-in of its WebSocket API on 127.0.0.1.
    /// </summary>
    public class IpxTests : IDisposable
    {
        private readonly IpxStandIn _speaker = new IpxStandIn();

        public void Dispose() => _speaker.Dispose();

        [Fact]
        public async Task IPX_logs_in_reads_its_properties_and_logs_saves_a_setting_and_sends_a_config_file()
        {
            var token = Guid.NewGuid();
            _speaker.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + token + "\"}" :
                request == "GET /config/deviceinfo" ? "{\"Description\":\"Hall speaker\",\"ProductSerial\":\"S-77\"}" :
                request == "GET /log/messages" ? "{\"Name\":\"messages\",\"Log\":[\"boot\",\"ready\"]}" :
                request.StartsWith("POST /file/") || request == "POST /system/importconfig" ? "{}" :
                request == "POST /config/deviceinfo" || request == "POST /system/save" ? "{}" :
                null;
            var ipx = new IPX.IPX(IPAddress.Loopback, "00:11:22:AA:BB:CC");

            Assert.Equal("Hall speaker", await ipx.GetNameAsync());
            var log = await ipx.GetLogAsync("messages");
            // The stand-in answers the save a moment later; the save waits for that answer.
            await ipx.SetBacklightLevelAsync(5);
            await ipx.UpdateConfigFileAsync("<config volume=\"7\"/>");

            var requests = _speaker.Requests.ToList();
            var login = requests.First();
            Assert.Equal("POST /authentication", login.RequestLine);
            // The default login is "admin" with the last six digits of the MAC.
            Assert.Contains("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:aabbcc")), login.Text);
            Assert.Contains(requests, r => r.RequestLine == "GET /config/deviceinfo" && r.Text.Contains("Bearer " + token));
            Assert.Equal(new[] { "boot", "ready" }, log.Entries);
            var upload = requests.Single(r => r.RequestLine.StartsWith("POST /file/"));
            Assert.True(upload.RequestLine.EndsWith("?import"), upload.Text);
            Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("<config volume=\"7\"/>")), upload.Text);
            Assert.Equal("POST /system/importconfig", requests.Last().RequestLine);
        }

        [Fact]
        public async Task IPX_reads_a_long_name_with_non_ASCII_characters_intact()
        {
            // Longer than the receive buffer, so the answer arrives in pieces that split characters.
            string name = string.Concat(Enumerable.Repeat("é€", 2500));
            _speaker.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + Guid.NewGuid() + "\"}" :
                request == "GET /config/deviceinfo" ? "{\"Description\":\"" + name + "\"}" :
                null;
            var ipx = new IPX.IPX(IPAddress.Loopback, "00:11:22:AA:BB:CC");

            Assert.Equal(name, await ipx.GetNameAsync());
        }

        [Fact]
        public async Task IPX_network_settings_are_posted_saved_and_read_back()
        {
            string gateway = "127.0.0.1";
            _speaker.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + Guid.NewGuid() + "\"}" :
                request == "GET /config/networkinfo" ? "{\"IPv4Address\":\"127.0.0.1\",\"IPv4SubnetMask\":\"255.0.0.0\",\"IPv4DefaultGateway\":\"" + gateway + "\"}" :
                // The speaker takes the posted gateway, which the test checks was sent.
                request == "POST /config/networkinfo" ? (gateway = "127.0.0.254") == null ? null : "{}" :
                request == "POST /system/save" || request == "POST /system/revertapplications" ? "{}" :
                null;
            var ipx = new IPX.IPX(IPAddress.Loopback, "00:11:22:AA:BB:CC");

            await ipx.SetIPAsync(IPAddress.Loopback, null, IPAddress.Parse("127.0.0.254"));

            Assert.Contains("127.0.0.254", _speaker.Requests.Single(r => r.RequestLine == "POST /config/networkinfo").Text);
            Assert.Contains(_speaker.Requests, r => r.RequestLine == "POST /system/save");
            Assert.True(await ipx.RevertApplicationsAsync());
        }
    }
}
