/*
 * Exception carrying the device's IP and MAC as strings, set once in the constructor alongside the
 * message.
 */
using System;

namespace Evvofen.ObvoRa.Devices.IPX {
    public class IpxException : Exception {
        public string IP { get; }
        public string Mac { get; }

        public IpxException(string ip, string mac, string message) : base(message) {
            this.IP = ip;
            this.Mac = mac;
        }
    }
}
