using System.Net;
using System.Text;
using System.Threading;
using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class BeaconTests
    {
        [Fact]
        public void GetPlaylists_reads_the_playlists_of_the_beacon_at_the_given_address_and_port()
        {
            // a plain stand-in for the beacon device's relay API on 127.0.0.1
            int port = SmcWeb.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/api/");
            listener.Start();
            string requested = null;
            new Thread(() =>
            {
                var context = listener.GetContext();
                requested = context.Request.Url.AbsolutePath;
                var body = Encoding.UTF8.GetBytes("[{\"Id\":5,\"Description\":\"Evacuate\",\"HasText\":true,\"HasDirection\":false}]");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }) { IsBackground = true }.Start();

            try
            {
                var playlists = SmcWeb.Get<BeaconService>().GetPlaylists("127.0.0.1", port).GetAwaiter().GetResult();

                Assert.Equal("/api/Playlists", requested);
                var playlist = Assert.Single(playlists);
                Assert.Equal(5, playlist.Id);
                Assert.Equal("Evacuate", playlist.Description);
                Assert.True(playlist.HasText);
                Assert.False(playlist.HasDirection);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
