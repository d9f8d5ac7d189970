/*
 * Reads and changes an I24 device's address, subnet mask, gateway, handle, name and location, and
 * resets it, through DeviceManager calls. The address, mask and gateway setters read the current
 * transport record, replace only the changed fields and send the rest back as read. Some pick the
 * record by device kind: channel 1 port 1 for Cobranet devices and channel 0 port 0 otherwise.
 * Some Titan models also get their channel 1 port 0 record updated. Setters that keep a cached
 * property on the device write it only after their device calls return, so a failed call leaves it
 * unchanged. A separate helper finds and caches this computer's address.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Devices.TitanFrame;
using Evvofen.Garrinor.I24.Types;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Helpers
{
	public static class I24Helper
	{
	    /// <summary>
	    /// Condition to add delay between I24 commands set to device
	    /// </summary>
	    public static int I24SetDelayTimeMs { get; set; } = 10;

        /// <summary>
        /// Minimum time of uptime before allowing software to send commands to device
        /// </summary>
        public static TimeSpan MinUpTimeBeforeTalkingSeconds { get; set; } = new TimeSpan(0, 0, 60);

        /// <summary>
        /// Device Type Id to Remote File System
        /// </summary>
        public const byte ExeNumber = 5;

		/// <summary>
		/// Size of EVVOFEN24 Header
		/// </summary>
		public const int Evvofen24HeaderSize = 14;
        /// <summary>
        /// Cached result of GetComputerIpAddress. It is private and nothing here clears it, so
        /// later network changes on the computer are not picked up.
        /// </summary>
        private static IPAddress _computerIpAddress;

        /// <returns>The ip address of the computer running this software</returns>
        public static IPAddress GetComputerIpAddress()
        {
            // The if governs the whole outer foreach, so the scan runs only while nothing is
            // cached. If no address qualifies, the field stays null and the scan repeats on the
            // next call.
            if (_computerIpAddress is null)
            foreach(var unit in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                    foreach (var info in unit.GetIPProperties().UnicastAddresses)
                {
                    // Takes the first unicast address that is neither loopback nor IPv6, in the
                    // order the interfaces and addresses are listed. Interface status is not
                    // checked.
                    if (!IPAddress.IsLoopback(info.Address))
                        if (info.Address.AddressFamily != AddressFamily.InterNetworkV6)
                        {
                            _computerIpAddress = info.Address;
                            // This break leaves only the address loop; the null check below then
                            // leaves the interface loop.
                            break;
                        }
                }

                    if (_computerIpAddress != null)
                        break;
            }

            // Null when no interface has a qualifying address.
            return _computerIpAddress;
        }

        public static async Task SetIpAsync(II24Device device, IPAddress newIp, IPAddress newSubnetMask = null)
        {
            // All device traffic is skipped only when the address is unchanged and no mask was
            // supplied. With a mask, the method goes on even for the same IP, so the mask alone
            // can change.
            if (device.IP.ToString() == newIp.ToString() && newSubnetMask == null) return;
            GetTransportAddrResponse tAddr;
            // The channel and port returned here are passed back unchanged in the set call, so the
            // write lands on the same record that was read.
            if (device is ICobranetDevice)
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 1, PortId: 1).ConfigureAwait(false);
            else
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                    .ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);

            // Without a mask, the new address is written unconditionally, along with the mask,
            // router address and IP ports just read.
            if (newSubnetMask == null)
                await device.ObjectSet.DeviceManager.SetTransportAddrMethod
                            .ExecuteAsync(Channel: tAddr.TransportChannel,
                                          PortId: tAddr.TransportPortId,
                                          TransportAddress: BitConverter.ToUInt32(newIp.GetAddressBytes(), 0),
                                          TransportMask: tAddr.TransportMask,
                                          RoutingMask: tAddr.DefaultRouterAddress,
                                          ReceiveIpPort: tAddr.ReceiveIpPort,
                                          SendIpPort: tAddr.SendIpPort).ConfigureAwait(false);
            else
            {
                var mask = tAddr.TransportMask;
                // With a mask, the write is skipped when both the address and the mask already
                // match. In that case nothing is sent, but the cached values below are still
                // updated.
                if (tAddr.TransportAddress.Value != BitConverter.ToUInt32(newIp.GetAddressBytes(), 0) ||
                    mask.Value != BitConverter.ToUInt32(newSubnetMask.GetAddressBytes(), 0))
                {
                    await device.ObjectSet.DeviceManager.SetTransportAddrMethod
                                .ExecuteAsync(Channel: tAddr.TransportChannel,
                                              PortId: tAddr.TransportPortId,
                                              TransportAddress: BitConverter.ToUInt32(newIp.GetAddressBytes(), 0),
                                              TransportMask: BitConverter.ToUInt32(newSubnetMask.GetAddressBytes(), 0),
                                              RoutingMask: tAddr.DefaultRouterAddress,
                                              ReceiveIpPort: tAddr.ReceiveIpPort,
                                              SendIpPort: tAddr.SendIpPort).ConfigureAwait(false);
                }


                // The T9160 also has a record at channel 1 port 0. It receives the new mask but
                // keeps its own address, and it is rewritten when either its address or its mask
                // differs from the requested values.
                if(device is TitanT9160)
                {
                    tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                                    .ExecuteAsync(Channel: 1, PortId: 0).ConfigureAwait(false);

                    mask = tAddr.TransportMask;

                    if (tAddr.TransportAddress.Value != BitConverter.ToUInt32(newIp.GetAddressBytes(), 0) ||
                        mask.Value != BitConverter.ToUInt32(newSubnetMask.GetAddressBytes(), 0))
                    {
                        await device.ObjectSet.DeviceManager.SetTransportAddrMethod
                                    .ExecuteAsync(Channel: tAddr.TransportChannel,
                                                  PortId: tAddr.TransportPortId,
                                                  TransportAddress: tAddr.TransportAddress,
                                                  TransportMask: BitConverter.ToUInt32(newSubnetMask.GetAddressBytes(), 0),
                                                  RoutingMask: tAddr.DefaultRouterAddress,
                                                  ReceiveIpPort: tAddr.ReceiveIpPort,
                                                  SendIpPort: tAddr.SendIpPort).ConfigureAwait(false);
                    }
                }

                // SubnetMask is cached only in the mask branch. IP is cached in both branches,
                // after every device write has finished.
                device.SubnetMask = newSubnetMask;
            }

            device.IP = newIp;
        }

        /// <summary>
        /// Writes address, mask and gateway in one call, and a null mask or gateway keeps the value
        /// read from the device. Unlike the other overload, it always sends the write, even when
        /// nothing changes.
        /// </summary>
        public static async Task SetIpAsync(II24Device device, IPAddress newIp, IPAddress newSubnetMask, IPAddress newGateway)
        {
            GetTransportAddrResponse tAddr;
            if (device is ICobranetDevice)
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 1, PortId: 1).ConfigureAwait(false);
            else
               tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                      .ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);

            // Null falls back to the device's current mask. A given mask is packed in machine byte
            // order, like the address.
            aesTRANSPORT_ADDR subnet = newSubnetMask is null ? tAddr.TransportMask : (aesTRANSPORT_ADDR)BitConverter.ToUInt32(newSubnetMask.GetAddressBytes(), 0);
            aesTRANSPORT_ADDR gateway = newGateway is null ? tAddr.DefaultRouterAddress : (aesTRANSPORT_ADDR)BitConverter.ToUInt32(newGateway.GetAddressBytes(), 0);
            await device.ObjectSet.DeviceManager.SetTransportAddrMethod
                        .ExecuteAsync(Channel: tAddr.TransportChannel,
                                      PortId: tAddr.TransportPortId,
                                      TransportAddress: BitConverter.ToUInt32(newIp.GetAddressBytes(), 0),
                                      TransportMask: subnet,
                                      RoutingMask: gateway,
                                      ReceiveIpPort: tAddr.ReceiveIpPort,
                                      SendIpPort: tAddr.SendIpPort).ConfigureAwait(false);

            // The T9160's second record gets the same mask and gateway but keeps its own address.
            if (device is TitanT9160)
            {
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                                .ExecuteAsync(Channel: 1, PortId: 0).ConfigureAwait(false);

                await device.ObjectSet.DeviceManager.SetTransportAddrMethod
                            .ExecuteAsync(Channel: tAddr.TransportChannel,
                                            PortId: tAddr.TransportPortId,
                                            TransportAddress: tAddr.TransportAddress,
                                            TransportMask: subnet,
                                            RoutingMask: gateway,
                                            ReceiveIpPort: tAddr.ReceiveIpPort,
                                            SendIpPort: tAddr.SendIpPort).ConfigureAwait(false);
            }

            // A null mask leaves the cached SubnetMask as it was, matching the mask left on the
            // device.
            device.SubnetMask = newSubnetMask ?? device.SubnetMask;
            device.IP = newIp;
        }

        /// <summary>
        /// Works from an address alone, so no device object or cached property is touched. Both
        /// requests go to oldIp through standalone GetTransportAddr and SetTransportAddr instances,
        /// starting with channel 1 port 1.
        /// </summary>
        public static async Task SetIpOfCobranetDeviceAsync(IPAddress oldIp, IPAddress newIp, IPAddress subnetMask = null)
        {
            var getAddress = new GetTransportAddr();
            var tAddr = await getAddress.ExecuteAsync(oldIp, 1, 1).ConfigureAwait(false);
            var method = new SetTransportAddr();

            if (subnetMask == null)
            {
                await method.ExecuteAsync(oldIp,
                                          tAddr.TransportChannel,
                                          tAddr.TransportPortId,
                                          BitConverter.ToUInt32(newIp.GetAddressBytes(), 0),
                                          tAddr.TransportMask,
                                          tAddr.DefaultRouterAddress,
                                          tAddr.ReceiveIpPort,
                                          tAddr.SendIpPort).ConfigureAwait(false);
            }
            else
            {
                await method.ExecuteAsync(oldIp,
                                          tAddr.TransportChannel,
                                          tAddr.TransportPortId,
                                          BitConverter.ToUInt32(newIp.GetAddressBytes(), 0),
                                          BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0),
                                          tAddr.DefaultRouterAddress,
                                          tAddr.ReceiveIpPort,
                                          tAddr.SendIpPort).ConfigureAwait(false);

                // With a mask, the mask is also copied to the record at channel 1 port 0, which
                // keeps its own address. Any exception in this step is discarded, so the method
                // still completes after the main address change.
                try
                {
                    tAddr = await getAddress.ExecuteAsync(oldIp, 1, 0).ConfigureAwait(false);
                    await method.ExecuteAsync(oldIp,
                        1, 0, tAddr.TransportAddress,
                        BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0),
                        tAddr.DefaultRouterAddress,
                        tAddr.ReceiveIpPort, tAddr.SendIpPort).ConfigureAwait(false);
                }
                catch { }
            }
        }

        internal static Task ResetAsync(II24Device i24Device)
        {
            // Returns the soft-reset task without awaiting it; the caller must await it to observe
            // failures.
            return i24Device.ObjectSet.DeviceManager.SoftResetMethod.ExecuteAsync();
        }

        /// <summary>
        /// Sets bit 3 of BootFlags and then soft-resets. The flag is written first, so it is
        /// already in place when the device restarts.
        /// </summary>
        internal static async Task ResetWithDefaultObjectsAsync(II24Device i24Device)
        {
            UBYTE bootFlags = await i24Device.ObjectSet.DeviceManager.BootFlags.GetAsync().ConfigureAwait(false);
            byte flags = bootFlags.Value;
            // Keeps all other bits: flags 0x01 becomes 0x09, and a value that already has bit 3
            // set stays the same.
            flags |= 8;

            await i24Device.ObjectSet.DeviceManager.BootFlags.SetAsync(flags).ConfigureAwait(false);
            await i24Device.ObjectSet.DeviceManager.SoftResetMethod.ExecuteAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Always reads channel 0 port 0, with no Cobranet branch, and writes only when the mask
        /// differs. The cached SubnetMask is updated even when no write was needed.
        /// </summary>
        internal static async Task SetSubnetMaskAsync(II24Device i24Device, IPAddress subnetMask)
        {
            var tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);
            if (tAddr.TransportMask.Value != BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0))
            {
                await i24Device.ObjectSet.DeviceManager.SetTransportAddrMethod
                               .ExecuteAsync(tAddr.TransportChannel,
                                             tAddr.TransportPortId,
                                             tAddr.TransportAddress,
                                             BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0),
                                             tAddr.DefaultRouterAddress,
                                             tAddr.ReceiveIpPort,
                                             tAddr.SendIpPort).ConfigureAwait(false);
            }

            // These two models also have a record at channel 1 port 0. It gets the same mask,
            // again only if it differs.
            if (i24Device is TitanT9160 || i24Device is TitanT9116Zop)
            {
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                               .ExecuteAsync(Channel: 1, PortId: 0).ConfigureAwait(false);
                if (tAddr.TransportMask.Value != BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0))
                {
                    await i24Device.ObjectSet.DeviceManager.SetTransportAddrMethod
                                   .ExecuteAsync(tAddr.TransportChannel,
                                                 tAddr.TransportPortId,
                                                 tAddr.TransportAddress,
                                                 BitConverter.ToUInt32(subnetMask.GetAddressBytes(), 0),
                                                 tAddr.DefaultRouterAddress,
                                                 tAddr.ReceiveIpPort,
                                                 tAddr.SendIpPort).ConfigureAwait(false);
                }
            }

            i24Device.SubnetMask = subnetMask;
        }

        internal static async Task<IPAddress> GetSubnetMaskAsync(II24Device i24Device)
        {
            GetTransportAddrResponse tAddr;
            if (i24Device is ICobranetDevice)
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 1, PortId: 1).ConfigureAwait(false);
            else
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                    .ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);

            // Reverses the packing used by the setters, so the mask reads back in the dotted order
            // it was written. The result also refreshes the cached SubnetMask.
            i24Device.SubnetMask = new IPAddress(BitConverter.GetBytes(tAddr.TransportMask.Value));
            return i24Device.SubnetMask;
        }

        internal static async Task SetDeviceHandleAsync(II24Device i24Device, ushort oldHandle, ushort handle)
        {
            // Goes through the device's own DeviceManager property rather than
            // ObjectSet.DeviceManager. DeviceHandle changes only after the device accepts the new
            // handle.
            await i24Device.DeviceManager
                           .SetDeviceHandleMethod
                           .ExecuteAsync(OldHandle: oldHandle, Handle: handle).ConfigureAwait(false);

            i24Device.DeviceHandle = handle;
        }

        /// <summary>
        /// Refreshes DHCP state, SubnetMask and Mac from one transport record; IP, gateway and name
        /// are left as they were.
        /// </summary>
        internal static async Task GetTransportInfoAsync(II24Device device)
        {
            GetTransportAddrResponse tAddr;
            if (device is ICobranetDevice)
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 1, PortId: 1).ConfigureAwait(false);
            else
                tAddr = await device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                    .ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);

            if (device is IDhcpEnabled dhcp)
            {
                var address = new IPAddress(BitConverter.GetBytes(tAddr.TransportAddress.Value));
                dhcp.DhcpEnabled = address.Equals(IPAddress.Any);
            }

            device.SubnetMask = new IPAddress(BitConverter.GetBytes(tAddr.TransportMask.Value));
            // Uses the first six bytes of the MAC field as uppercase hex with no separators, for
            // example 00-1A-2B-3C-4D-5E becomes 001A2B3C4D5E.
            device.Mac = BitConverter.ToString(tAddr.LanMacAddress.Data.Take(6)
                                                              .ToArray())
                                                              .Replace("-", "");
        }

        public static async Task<string> GetNameAsync(II24Device device)
        {
            // Reads the name from the device on every call and overwrites the cached Name with it.
            device.Name = (await device.ObjectSet.DeviceManager.EquipmentName.GetAsync().ConfigureAwait(false)).Value;
            return device.Name;
        }

        public static async Task SetNameAsync(II24Device device, string name)
        {
            // The device is written first, and Name changes only if that write completes.
            // SetLocationAsync follows the same order.
            await device.ObjectSet.DeviceManager.EquipmentName.SetAsync(name).ConfigureAwait(false);
            device.Name = name;
        }

        public static async Task<string> GetLocationAsync(II24Device device)
        {
            device.Location = (await device.ObjectSet.DeviceManager.EquipmentLocation.GetAsync().ConfigureAwait(false)).Value;
            return device.Location;
        }

        public static async Task SetLocationAsync(II24Device device, string location)
        {
            await device.ObjectSet.DeviceManager.EquipmentLocation.SetAsync(location).ConfigureAwait(false);
            device.Location = location;
        }

        /// <summary>
        /// Picks the record by device kind, like the mask reader, and caches its router address as
        /// Gateway.
        /// </summary>
        internal static async Task<IPAddress> GetGatewayAsync(II24Device i24Device)
        {
            GetTransportAddrResponse tAddr;
            if (i24Device is ICobranetDevice)
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod.ExecuteAsync(Channel: 1, PortId: 1).ConfigureAwait(false);
            else
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                    .ExecuteAsync(Channel: 0, PortId: 0).ConfigureAwait(false);

            i24Device.Gateway = new IPAddress(BitConverter.GetBytes(tAddr.DefaultRouterAddress.Value));
            return i24Device.Gateway;
        }

        internal static async Task SetGatewayAsync(II24Device i24Device, IPAddress gateway)
        {
            if (gateway == null) gateway = IPAddress.Any;

            // Always reads channel 0 port 0 regardless of Cobranet, and the write is sent even
            // when the gateway already matches.
            var tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                            .ExecuteAsync(0, 0).ConfigureAwait(false);

            await i24Device.ObjectSet.DeviceManager.SetTransportAddrMethod
                            .ExecuteAsync(tAddr.TransportChannel,
                                            tAddr.TransportPortId,
                                            tAddr.TransportAddress,
                                            tAddr.TransportMask,
                                            BitConverter.ToUInt32(gateway.GetAddressBytes(), 0),
                                            tAddr.ReceiveIpPort,
                                            tAddr.SendIpPort).ConfigureAwait(false);

            // On these models the second record gets the same gateway while keeping its own
            // address and mask.
            if (i24Device is TitanT9160 || i24Device is TitanT9116Zop)
            {
                tAddr = await i24Device.ObjectSet.DeviceManager.GetTransportAddrMethod
                                        .ExecuteAsync(1, 0).ConfigureAwait(false);

                await i24Device.ObjectSet.DeviceManager.SetTransportAddrMethod
                               .ExecuteAsync(tAddr.TransportChannel,
                                             tAddr.TransportPortId,
                                             tAddr.TransportAddress,
                                             tAddr.TransportMask,
                                             BitConverter.ToUInt32(gateway.GetAddressBytes(), 0),
                                             tAddr.ReceiveIpPort,
                                             tAddr.SendIpPort).ConfigureAwait(false);
            }

            i24Device.Gateway = gateway;
        }
    }
}
