using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// Netcon devices take their commands as HTTP GET requests on port 80 (a listener on 127.0.0.1
    /// here).
    /// </summary>
    public class NetconTests
    {
        private static async Task<string> ReadRequestAsync(TcpListener listener)
        {
            using (var client = await listener.AcceptTcpClientAsync())
            {
                return await new StreamReader(client.GetStream()).ReadToEndAsync();
            }
        }

        [Fact]
        public async Task Commands_reach_the_device_as_complete_HTTP_requests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 80);
            listener.Start();
            try
            {
                var bas = new Bas1544 { IP = IPAddress.Loopback };

                var request = ReadRequestAsync(listener);
                await bas.SetRelayEnabledAsync(2, true);
                Assert.Equal("GET /cmd?Relay2=On HTTP/1.1\r\nHost: 127.0.0.1\r\nCache-Control: no-cache\r\n\r\n", await request);

                request = ReadRequestAsync(listener);
                await bas.SetGatewayAsync(IPAddress.Parse("127.0.0.254"));
                Assert.Equal("GET /cmd?SetRouter=127.0.0.254 HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n", await request);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
