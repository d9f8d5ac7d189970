/*
 * Listens on a UDP multicast group for device announcements and raises DeviceDiscovered for each
 * one it can read. The constructor, and any change of IPXHeartbeatMulticastAddress, run
 * RegisterMulticastAddress, which replaces the shared UdpClient, joins the group on the given
 * interface and starts an asynchronous receive. ReceiveCallback tries each datagram first as JSON
 * and then as a fixed byte layout, so one datagram can raise the event twice. It re-arms the
 * receive until a receive call throws.
 */
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Evvofen.ObvoRa.Devices.Discovery.Multicast
{
    /// <summary>
    /// Read-only values of one announcement; for JSON announcements DanteMacAddress and Alxtype are
    /// null and DeviceName is empty.
    /// </summary>
    public class MulticastDeviceDiscoveredEventArgs : EventArgs
    {

        public MulticastDeviceDiscoveredEventArgs(string manufacturer, string model, string description
            , string ipAddress, string macAddress, string? danteMacAddress, string firmwareVersion, string deviceName, ALXType? alxtype)
        {
            Manufacturer = manufacturer;
            Model = model;
            Description = description;
            IpAddress = ipAddress;
            MacAddress = macAddress;
            DanteMacAddress = danteMacAddress;
            FirmwareVersion = firmwareVersion;
            DeviceName = deviceName;
            Alxtype = alxtype;
        }
        public string Manufacturer { get; }
        public string Model { get; }
        public string Description { get; }
        public string IpAddress { get; }
        public string MacAddress { get; }
        public string? DanteMacAddress { get; }
        public string FirmwareVersion { get; }
        public string DeviceName { get; }
        public ALXType? Alxtype { get; }
    }

    public sealed class MulticastDiscoveryServer : IDisposable
    {
        /// <summary>
        /// Group and port joined at construction; the same port is bound locally.
        /// </summary>
        private IPEndPoint _ipxHeartbeatMulticastAddress = new IPEndPoint(IPAddress.Parse("239.192.1.7"), 8020);


        public MulticastDiscoveryServer(NetworkInterface networkInterface)
        {
            this.NetworkInterface = networkInterface;
            RegisterMulticastAddress();
        }
        private NetworkInterface NetworkInterface { get; }

        public IPEndPoint IPXHeartbeatMulticastAddress
        {
            get
            {
                return _ipxHeartbeatMulticastAddress;
            }
            set
            {
                // IPEndPoint has no == overload, so this compares references: assigning a new but
                // equal endpoint still rebuilds the socket.
                if (_ipxHeartbeatMulticastAddress != value)
                {
                    _ipxHeartbeatMulticastAddress = value;
                    RegisterMulticastAddress();
                }
            }
        }

        /// <summary>
        /// Replaced by RegisterMulticastAddress and cleared by ShutdownClient; ReceiveCallback
        /// reads whichever client is current.
        /// </summary>
        private UdpClient? Client { get; set; }

        public event EventHandler<MulticastDeviceDiscoveredEventArgs>? DeviceDiscovered;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        ~MulticastDiscoveryServer()
        {
            Dispose(disposing: false);
        }

        private void RegisterMulticastAddress()
        {
            // Drops any previous client first so a re-registration does not leave the old socket
            // bound to the port.
            ShutdownClient();

            Client = new UdpClient();

            var IPv4JoinInterface = NetworkInterface.GetIPProperties().GetIPv4Properties();

            // ReuseAddress is set before Bind so other reuse-enabled sockets can share the port.
            Client?.Client?.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
            Client?.Client?.Bind(new IPEndPoint(IPAddress.Any, IPXHeartbeatMulticastAddress.Port));
            MulticastOption mcastOpt = new MulticastOption(IPXHeartbeatMulticastAddress.Address, IPv4JoinInterface.Index);
            Client?.Client?.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOpt);
            Client?.BeginReceive(new AsyncCallback(ReceiveCallback), null);
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                IPEndPoint? ep = null;
                // EndReceive fills ep with the sender and returns the datagram; if it throws, the
                // outer catch logs and no new receive is started.
                byte[]? rb = Client?.EndReceive(ar, ref ep);
                if (rb != null)
                {
                    if (rb.Any())
                    {
                        try
                        {
                            // DeserializeAnonymousType builds an object of defn's anonymous type
                            // from the UTF-8 text; text that is not such JSON throws, and the
                            // empty catch lets the byte-layout check below still run.
                            var defn = new { Manufacturer = "PelneTor", Model = "IP-SDMF", Description = "PelneTor IPX", IPAddress = "203.0.113.21", MAC = "00:02:c1:8b:49:62", Firmware = "1.6.5" };
                            var res = JsonConvert.DeserializeAnonymousType(Encoding.UTF8.GetString(rb), defn);
                            if (res != null)
                            {
                                Logger.Info($"IPX Discovered via multicast: Config MAC {res.MAC} for {res.IPAddress}");
                                DeviceDiscovered?.Invoke(this, new MulticastDeviceDiscoveredEventArgs(
                                    res.Manufacturer,
                                    res.Model,
                                    res.Description,
                                    res.IPAddress,
                                    res.MAC,
                                    null,
                                    res.Firmware,
                                    "",
                                    null));
                            }
                        }
                        catch { }
                        //Aimline speaker multicast message
                        try
                        {
                            // Payloads starting with byte 0x16 are read by fixed offsets; byte 1
                            // and bytes 21 to 30 are never read. A datagram shorter than 31 bytes
                            // throws and is ignored.
                            if (rb[0] == 0x16)
                            {
                                ALXType defType;
                                // Builds the enum name from byte 2, e.g. byte value 3 gives
                                // "ALX3", matched ignoring case; if no member matches, defType
                                // stays default(ALXType).
                                Enum.TryParse("ALX" + Convert.ToInt32(rb[2]), true, out defType);

                                string ip = rb[3] + "." + rb[4] + "." + rb[5] + "." + rb[6];
                                // Bytes 7 to 12 become twelve hex digits with no separators, each
                                // byte padded to two, e.g. 0x0A gives "0a", upper-cased when the
                                // event is raised; the Dante MAC below uses bytes 13 to 18 the
                                // same way.
                                string mac = Convert.ToString(rb[7], 16).PadLeft(2, '0') + Convert.ToString(rb[8], 16).PadLeft(2, '0') + Convert.ToString(rb[9], 16).PadLeft(2, '0') + Convert.ToString(rb[10], 16).PadLeft(2, '0') + Convert.ToString(rb[11], 16).PadLeft(2, '0') + Convert.ToString(rb[12], 16).PadLeft(2, '0');
                                string danteMac = Convert.ToString(rb[13], 16).PadLeft(2, '0') + Convert.ToString(rb[14], 16).PadLeft(2, '0') + Convert.ToString(rb[15], 16).PadLeft(2, '0') + Convert.ToString(rb[16], 16).PadLeft(2, '0') + Convert.ToString(rb[17], 16).PadLeft(2, '0') + Convert.ToString(rb[18], 16).PadLeft(2, '0');
                                // Bytes 19 and 20 as decimal major.minor, e.g. 2 and 7 give "2.7".
                                string firmware = rb[19] + "." + rb[20];
                                // The name runs from byte 31 to the end; trailing NUL padding is
                                // trimmed when the event is raised.
                                string devname = Encoding.UTF8.GetString(rb, 31, rb.Length - 31);
                                DeviceDiscovered?.Invoke(this, new MulticastDeviceDiscoveredEventArgs(
                                    "Aimline",
                                    "ALX",
                                    "Aimline ALX Speaker",
                                    ip,
                                    mac.ToUpper(),
                                    danteMac.ToUpper(),
                                    firmware,
                                    devname.TrimEnd('\0'),
                                    defType));
                            }
                        }
                        catch
                        { }
                    }
                }
                // Re-arms after every datagram, including empty or unreadable ones, so listening
                // continues.
                Client?.BeginReceive(new AsyncCallback(ReceiveCallback), null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Errors while closing are swallowed, so RegisterMulticastAddress always goes on to create
        /// a new client.
        /// </summary>
        private void ShutdownClient()
        {
            try
            {
                Client?.Close();
                Client?.Client?.Dispose();
                Client = null;
            }
            catch
            { }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Client?.Client?.Dispose();
                Client?.Close();
                Client = null;
            }
        }
    }
}
