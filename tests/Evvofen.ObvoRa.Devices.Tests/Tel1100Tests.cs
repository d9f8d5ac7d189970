using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Evvofen.ObvoRa.Services.Contracts;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    public class Tel1100Tests
    {
        [Fact]
        public void Save_keeps_the_local_sound_card_settings_when_the_service_cannot_be_reached()
        {
            // A loopback port nobody listens on, so the upload fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var tel = new Tel1100("127.0.0.1", port) { Transmitters = new List<Transceiver> { new Transceiver(1, 2) } };

            Assert.ThrowsAny<Exception>(() => tel.Save());

            Assert.Equal(1, Assert.Single(tel.Transmitters).Id);
        }
    }
}
