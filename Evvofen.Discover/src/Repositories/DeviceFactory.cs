/*
 * Maps a case-insensitive device type string to a new device object, and maps a device object back
 * to its lowercase type string, returning null for anything unrecognized.
 */
using System;
using System.Net;
using Evvofen.Atmosphere.Devices;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.IPX;

namespace Evvofen.Discover.Repositories
{
    public class DeviceFactory
        : IDeviceFactory
    {
        public IDevice CreateDevice(string deviceType, IPAddress ip, string mac)
        {
            // Only IPX uses the address and MAC; the other types ignore them.
            return deviceType?.ToLower() switch
            {
                "ipx" => new IPX(ip, mac),
                "azm4" => new Azm4() { },
                "azm8" => new Azm8() { },
                _ => null,
            };
        }

        public string GetDeviceType(IDevice deviceViewModel)
        {
            return deviceViewModel switch
            {
                IPX _ => "ipx",
                Azm4 _ => "azm4",
                Azm8 _ => "azm8",
                _ => null,
            };
        }
    }
}
