using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.TitanOne;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// A T112C (TitanOne frame) against a stand-in of its WebSocket API on 127.0.0.1:7436, the
    /// frame's port (the IPX stand-in speaks the same HTTP-over-WebSocket form).
    /// </summary>
    public class TitanOneTests : IDisposable
    {
        private readonly IpxStandIn _frame = new IpxStandIn();

        public TitanOneTests()
        {
            var token = Guid.NewGuid();
            _frame.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + token + "\"}" :
                request == "GET /network" ? "{\"cobranetMac\":\"00-60-2b-01-02-03\"}" :
                request == "GET /dsp/filters" ?
                    "[{\"id\":\"g3\",\"name\":\"Chan Proc 1.Gen EQ.3\",\"type\":\"Peak\",\"frequency\":1000,\"gainDB\":0,\"bandwidth\":1}," +
                    "{\"id\":\"hp\",\"name\":\"Chan Proc 1.Masking Noise.NoiseFilterHP.1\",\"type\":\"Peak\",\"frequency\":200,\"bandwidth\":1}," +
                    "{\"id\":\"m17\",\"name\":\"Chan Proc 1.Masking Noise.NoiseFilter2EQ.1\",\"type\":\"Peak\",\"frequency\":4000,\"bandwidth\":1}]" :
                request.StartsWith("POST /dsp/filters/") ? "{}" :
                null;
        }

        public void Dispose() => _frame.Dispose();

        private static string Posted(IpxStandIn frame, string requestLine)
            => frame.Requests.Last(r => r.RequestLine == requestLine).Text;

        [Fact]
        public async Task T112C_logs_in_builds_its_channels_and_saves_an_EQ_band()
        {
            var t112c = new T112C { IP = IPAddress.Loopback };

            Assert.True(await t112c.InitializeAsync());
            Assert.Equal("00602B010203", t112c.CobranetModule.Mac);
            Assert.Equal(12, t112c.Channels.Count());

            var band3 = (T112EqFilter)t112c[1].EQBands.ElementAt(2);
            await band3.SetGainAsync(-6);

            Assert.Equal("POST /authentication", _frame.Requests.First().RequestLine);
            string saved = Posted(_frame, "POST /dsp/filters/g3");
            Assert.Contains("\"gainDB\":-6", saved);
            Assert.DoesNotContain("\"q\"", saved);
        }

        [Fact]
        public async Task A_frame_on_DHCP_stays_on_DHCP_when_only_its_gateway_is_set()
        {
            var api = _frame.Api;
            _frame.Api = request =>
                request == "GET /network" ? "{\"addressType\":\"dynamic\",\"ip\":\"0.0.0.0\",\"subnet\":\"255.0.0.0\",\"gateway\":\"127.0.0.1\"}" :
                request == "POST /network" ? "{}" :
                api(request);
            var t112c = new T112C { IP = IPAddress.Loopback };

            await t112c.SetIPAsync(null, null, IPAddress.Parse("127.0.0.254"));

            string posted = Posted(_frame, "POST /network");
            Assert.Contains("\"addressType\":\"dynamic\"", posted);
            Assert.Contains("\"ip\":\"0.0.0.0\"", posted);
            Assert.Contains("\"gateway\":\"127.0.0.254\"", posted);
        }

        [Fact]
        public async Task Channel_levels_set_on_a_frame_are_read_back()
        {
            var api = _frame.Api;
            string paging = "{\"id\":\"1\",\"bgmLevel\":-20,\"overallLevel\":-20,\"pageLevel\":-20}";
            _frame.Api = request =>
                request == "GET /pagesupervisor/pagingchannels/1" ? paging :
                // The frame takes the posted level, which the test reads back.
                request == "POST /pagesupervisor/pagingchannels/1" ? "{}" :
                api(request);
            var t112c = new T112C { IP = IPAddress.Loopback };
            Assert.True(await t112c.InitializeAsync());
            var channel = t112c[1];

            Assert.Equal(-20, await channel.GetBgmLevelAsync());
            paging = "{\"id\":\"1\",\"bgmLevel\":-5,\"overallLevel\":-20,\"pageLevel\":-20}";
            await channel.SetBgmLevelAsync(-5);
            Assert.Equal(-5, await channel.GetBgmLevelAsync());
            paging = "{\"id\":\"1\",\"bgmLevel\":-5,\"overallLevel\":-6,\"pageLevel\":-20}";
            await channel.SetChannelLevelAsync(-6);
            Assert.Equal(-6, await channel.GetChannelLevelAsync());
            paging = "{\"id\":\"1\",\"bgmLevel\":-5,\"overallLevel\":-6,\"pageLevel\":-7}";
            await channel.SetPagingLevelAsync(-7);
            Assert.Equal(-7, await channel.GetPagingLevelAsync());
        }

        [Fact]
        public async Task Soundmask_bands_find_their_noise_filters_and_pass_filters_are_saved_with_fixed_bandwidth_and_Q()
        {
            var t112c = new T112C { IP = IPAddress.Loopback };
            Assert.True(await t112c.InitializeAsync());
            var soundmask = t112c[1].SoundmaskBands.Cast<T112EqFilter>().ToList();

            // Band 99 (first) is the high-pass noise filter; band 17 is band 1 of noise filter 2.
            var highPass = soundmask.First(b => b.BandNumber == 99);
            highPass.FilterType = FilterTypes.HighPass;
            highPass.Bandwidth = 3;
            await highPass.SaveAsync();
            await soundmask.Single(b => b.BandNumber == 17).SetCenterFrequencyAsync(5000);

            string hp = Posted(_frame, "POST /dsp/filters/hp");
            Assert.Contains("\"type\":\"HP\"", hp);
            Assert.Contains("\"bandwidth\":1.7", hp);
            Assert.Contains("\"q\":0.8", hp);
            Assert.Contains("\"frequency\":5000", Posted(_frame, "POST /dsp/filters/m17"));
        }
    }
}
