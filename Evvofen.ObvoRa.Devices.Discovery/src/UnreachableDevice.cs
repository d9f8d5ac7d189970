/*
 * Holds the MAC and IP of a device that was found but cannot be reached, plus its last response
 * time. TryToSetIPAsync sends a reverse ARP reply to that MAC from every capture adapter, waits
 * two seconds, then calls SetIPAsync on a Cobranet device object aimed at the new address.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using PacketDotNet;
using SharpPcap;
using SharpPcap.LibPcap;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Discovery
{
    public class UnreachableDevice
    {
        public UnreachableDevice(PhysicalAddress mac, IPAddress ip)
        {
            Mac = mac;
            IP = ip;
        }
        public PhysicalAddress Mac { get; }
        public IPAddress IP { get; }
        public DateTime LastResponse { get; set; }

        public async Task TryToSetIPAsync(IPAddress newIP)
        {
            foreach (ILiveDevice device in CaptureDeviceList.Instance)
            {
                try
                {
                    // A NullReferenceException on one adapter skips only that adapter; any other
                    // exception ends the method before SetIPAsync.
                    device.Open();
                    // The frame goes from the adapter's MAC to the device's MAC and carries newIP
                    // as the address for this.Mac.
                    EthernetPacket ep = new EthernetPacket(device.MacAddress, this.Mac, EthernetType.ReverseArp)
                    {
                        PayloadPacket = new ArpPacket(ArpOperation.ReplyReverse, this.Mac, newIP, device.MacAddress, IPAddress.Any),
                        Type = EthernetType.ReverseArp
                    };
                    device.SendPacket(ep);
                }
                catch (NullReferenceException)
                {
                }
            }

            await Task.Delay(2000).ConfigureAwait(false);
            GenericCobranetDevice gcd = new GenericCobranetDevice(8, 8)
            {
                IP = newIP
            };
            await gcd.SetIPAsync(newIP).ConfigureAwait(false);
        }
    }
}
