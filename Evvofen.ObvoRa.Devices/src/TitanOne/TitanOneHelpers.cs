/*
 * Turns a device address into the WebSocket URI used to reach the TitanOne, applying the shared,
 * settable Port when only an IP address is given.
 */
using System;
using System.Net;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public static class TitanOneHelpers
    {
        public static int Port { get; set; } = 7436;

        public static Uri ToTitanOneUri(this IPAddress address)
        {
            return ToTitanOneUri(new IPEndPoint(address, Port));
        }

        public static Uri ToTitanOneUri(this IPEndPoint endpoint)
        {
            return new Uri($"ws://{endpoint}/");
        }
    }
}
