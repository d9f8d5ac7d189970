using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices
{
    public class GenericCobranetDevice : CobranetDevice<CobranetMib>, ISubunit
    {
        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        /// <summary>
        /// Receivers and transmitters are numbered from 1, so new GenericCobranetDevice(2, 0) gives
        /// receivers 1 and 2 and no transmitters. A count of zero or less leaves the list empty.
        /// </summary>
        public GenericCobranetDevice(int numberOfReceivers, int numberOfTransmitters)
        {
            var newReceivers = new List<Configuration.Cobranet.SnmpCobranetReceiver>();
            for (int i = 0; i < numberOfReceivers; i++)
            {
                newReceivers.Add(new Configuration.Cobranet.SnmpCobranetReceiver(this, i + 1));
            }
            receivers = newReceivers;

            var newTransmitters = new List<Configuration.Cobranet.SnmpCobranetTransmitter>();
            for (int i = 0; i < numberOfTransmitters; i++)
            {
                newTransmitters.Add(new Configuration.Cobranet.SnmpCobranetTransmitter(this, i + 1));
            }
            transmitters = newTransmitters;
        }

        /// <summary>
        /// This method returns the version information of the device.  Override this method to specialize as needed for
        /// other versions of firmware.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            return Task.FromResult(Version);
        }

        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            if (IP?.ToString() == "0.0.0.0")
            {
                // The MAC is the only way to target the reply, since the device cannot yet be
                // reached by address.
                if (string.IsNullOrWhiteSpace(Mac))
                {
                    throw new Exception(
                        "Cannot set an IP address on an unaddressed device without first getting its MAC address.");
                }

                var hexMac = PhysicalAddress.Parse(Mac);
                // Op 2 is a BOOTP reply, and hardware type 1 with length 6 is Ethernet. The new
                // address goes in the your-address field and the MAC in the client hardware
                // address field; the other address, id and timing fields are zeroed.
                var requestClient = new DhcpPayload
                {
                    DChaddr = hexMac.GetAddressBytes(),
                    DCiaddr = new byte[4],
                    DHlen = 6,
                    DHtype = 1,
                    DOp = 2,
                    DXid = new byte[4],
                    DSiaddr = new byte[4],
                    DOptions = new byte[]
                    {
                    },
                    DYiaddr = ip.GetAddressBytes(),
                    DSecs = new byte[2],
                    DFlags = new byte[2],
                    DGiaddr = new byte[4]
                };

                using (UdpClient client = new UdpClient())
                {
                    try
                    {
                        var datagram = requestClient.BuildDataStructure();
                        // Sent to the broadcast address on port 68, the BOOTP client port, because
                        // the device has no usable unicast address yet.
                        await client.SendAsync(datagram, datagram.Length, IPAddress.Broadcast.ToString(), 68)
                                    .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        // A send failure is logged, not thrown, so the method still waits, updates
                        // IP and calls the base.
                        Logger.Error(ex, "Error sending bootp request to device at {mac}", Logger.LogParams(Mac));
                    }
                }

                // Pauses one second after the broadcast before IP is switched and the base
                // implementation runs.
                await Task.Delay(TimeSpan.FromSeconds(1))
                          .ConfigureAwait(false);

                IP = ip;
            }

            // Reached for both addressed and unaddressed devices, with the same ip and subnetMask.
            await base.SetIPAsync(ip, subnetMask);
        }

        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // Same BOOTP sequence as the two-argument overload; only the final base call also
            // passes the gateway.
            if (IP?.ToString() == "0.0.0.0")
            {
                if (string.IsNullOrWhiteSpace(Mac))
                {
                    throw new Exception(
                        "Cannot set an IP address on an unaddressed device without first getting its MAC address.");
                }

                var hexMac = PhysicalAddress.Parse(Mac);
                var requestClient = new DhcpPayload
                {
                    DChaddr = hexMac.GetAddressBytes(),
                    DCiaddr = new byte[4],
                    DHlen = 6,
                    DHtype = 1,
                    DOp = 2,
                    DXid = new byte[4],
                    DSiaddr = new byte[4],
                    DOptions = new byte[]
                    {
                    },
                    DYiaddr = ip.GetAddressBytes(),
                    DSecs = new byte[2],
                    DFlags = new byte[2],
                    DGiaddr = new byte[4]
                };

                using (UdpClient client = new UdpClient())
                {
                    try
                    {
                        var datagram = requestClient.BuildDataStructure();
                        await client.SendAsync(datagram, datagram.Length, IPAddress.Broadcast.ToString(), 68)
                                    .ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "Error sending bootp request to device at {mac}",
                            Logger.LogParams(Mac));
                    }
                }

                await Task.Delay(TimeSpan.FromSeconds(1))
                          .ConfigureAwait(false);

                IP = ip;
            }

            await base.SetIPAsync(ip, subnetMask, gateway);
        }

        public override string ToString()
        {
            return "Cobranet Device";
        }

        /// <summary>
        /// Any successful read of the manufacturer ID counts as a match, whatever its value; every
        /// exception maps to false.
        /// </summary>
        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            try
            {
                await Mib.ManufacturerID.GetAsync()
                         .ConfigureAwait(false);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The subunit key is the MAC string as currently held by the device.
        /// </summary>
        string ISubunit.UniqueIdentifier => Mac;

        IContainsSubunits ISubunit.Owner { get; set; }
    }
}
