/*
 * Talks to one networked device through a text command protocol over UDP. Commands such as
 * "#GET_TEMP" go out as ASCII datagrams to the device IP on sendport. Replies are gathered on the
 * local receiveport, and ProcessGetMessageAsync returns the part of the first reply that starts
 * with the expected prefix. Every getter and setter goes through SendMessageAsync or
 * SendAndReceiveMessageAsync, which share deviceCommLocker, so only one exchange per instance is
 * in flight. Renaming the subunit is the one call that goes over HTTP, to DanteServicePath.
 * GetModelAsync caches the model under _modelLocker and drives IsOnline, which raises the online
 * and offline events; the nested channel class routes volume calls through its owner.
 */
namespace Evvofen.ObvoRa.Devices.Dante
{
    using Flurl;
    using Flurl.Http;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using Evvofen.ObvoRa.Devices.Dante.Generic;
    using Evvofen.ObvoRa.Devices.Events;
    using Evvofen.ObvoRa.Devices.Generic;
    using Evvofen.ObvoRa.Logging;
    using Evvofen.ObvoRa.Types;
    using Microsoft.VisualStudio.Threading;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The constructor creates exactly one output channel (number 1) and one GenericDanteDevice
    /// subunit, and nothing else in the class adds more.
    /// </summary>
    public class ALXD : IDevice, IHasAudioOutputs<IAudioOutputChannel>, IContainsSubunits<IDanteModule>, IContainsSubunits, ILocatable, IModelDistinguishable
    {
        /// <summary>
        /// Read only by SetIPAsync: after a committed network change, RebootRequired is raised only
        /// when this is false.
        /// </summary>
        public bool RebootOnUpdate { get; set; } = true;

        /// <summary>
        /// The MAC is handed to the subunit only when it is non-empty and at least 12 characters
        /// long; an 11-character string, an empty string or null all give a subunit with no Mac
        /// set.
        /// </summary>
        public ALXD(string danteServicePath, IPAddress ip, string danteMac)
        {
            this.IP = ip;
            this._channels.Add(new ALXAudioOutputChannel(this, 1));
            this.DanteServicePath = danteServicePath;
            if(danteMac is not null and not "" && danteMac.Length >= 12)
            {
                this._danteModules.Add(new GenericDanteDevice(danteServicePath) { Mac = danteMac });
            }
            else
            {
                this._danteModules.Add(new GenericDanteDevice(danteServicePath));
            }
        }

        public const string DantePrefix = "UltimoX4-";

        /// <summary>
        /// Backing field for IsOnline; it starts false, so the first successful GetModelAsync
        /// raises CameOnline.
        /// </summary>
        private bool _isOnline;

        public IPAddress IP { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public string Mac { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public string Model { get; set; }
        public ALXType? ALXType { get; set; }
        public DeviceVersion Version { get; set; }
        protected string DanteServicePath { get; }
        public string DanteName { get; set; }
        public string DanteModelName { get; set; }
        public string DeviceInfo { get; set; }
        public string Temp { get; set; }
        public string Uptime { get; set; }
        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        /// <summary>
        /// Stamped with local time by GetModelAsync after a successful model query and compared
        /// against ModelCacheTime to decide when to query again.
        /// </summary>
        public DateTime LastResponse { get; set; }

        public DateTime LastChange { get; set; }

        /// <summary>
        /// Destination UDP port for every command; replies are not read on this port but on
        /// receiveport.
        /// </summary>
        short sendport = 3023;
        readonly List<ALXAudioOutputChannel> _channels = new List<ALXAudioOutputChannel>(1);
        /// <summary>
        /// Local port that ReceiveStringAsync binds on all interfaces to collect replies.
        /// </summary>
        short receiveport = 4000;
        /// <summary>
        /// Guards _cacheDirty, Model and ALXType. GetModelAsync holds it while it calls
        /// GetTypeAsync, which then takes deviceCommLocker, so where both are held the order is
        /// this one first.
        /// </summary>
        private readonly SemaphoreSlim _modelLocker = new SemaphoreSlim(1);

        /// <summary>
        /// Single permit, so the send, receive window and retries of one exchange finish before
        /// another exchange of this instance starts, and replies on the shared receive port are not
        /// mixed between requests.
        /// </summary>
        readonly SemaphoreSlim deviceCommLocker = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Makes up to 10 attempts. Each one opens a 200 ms receive window, sends the datagram and
        /// keeps the packets that do not contain "REALTIME". It returns after the first attempt
        /// that keeps at least one packet. After 10 empty or failed attempts it returns an empty
        /// list and does not throw, so callers must check Count.
        /// </summary>
        public async Task<List<string>> SendAndReceiveMessageAsync(string sendMessage, IPAddress IP)
        {
            byte[] datagram = Encoding.ASCII.GetBytes(sendMessage);
            var receivedData = new List<string>(0);
            var retries = 0;

            await this.deviceCommLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                while (retries < 10)
                {
                    using (UdpClient client2 = new UdpClient())
                    {
                        try
                        {
                            // The receive task is started before the datagram goes out, and it
                            // listens for the whole 200 ms no matter when the replies arrive.
                            var backgroundReceiveTask = Task.Run(() => ReceiveStringAsync(receiveport, IP, TimeSpan.FromMilliseconds(200)));

                            using (UdpClient sender = new UdpClient())
                            {
                                await sender.SendAsync(datagram, datagram.Length, IP.ToString(), sendport).ConfigureAwait(false);
                            }
                            // The window always runs until its end time, so each attempt takes at
                            // least about 200 ms even when the reply comes at once.
                            var backgroundResult = await backgroundReceiveTask;

                            foreach (var packet in backgroundResult)
                            {
                                if (!packet.ToString().Contains("REALTIME")) //remove packets that aren't part of a command/response, like they were intended for another app
                                {
                                    receivedData.Add(packet.ToString());
                                }
                            }
                            // The list only has items once an attempt succeeds, so retries never
                            // add duplicates.
                            if (receivedData.Count == 0)
                            {
                                retries++;
                                Logger.Warning("from Melbevik ALX: didnt receive message response for " + sendMessage + " attempt #{n}", Logger.LogParams(retries));
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch
                        {
                            retries++;
                            Logger.Warning("from Melbevik ALX: udp socket was busy, attempting to try again retry attempt: {n}", Logger.LogParams(retries));
                            await Task.Delay(100).ConfigureAwait(false);
                        }
                    }
                }
            }
            finally
            {
                this.deviceCommLocker.Release();
            }
            

            return receivedData;
        }

        /// <summary>
        /// Binds a socket with address reuse on the given port and keeps reading until the
        /// deadline. Each datagram is decoded as UTF-8. The receive timeout equals the window, so
        /// an idle Receive throws, the empty catch swallows it and the loop checks the clock again.
        /// The total time can therefore exceed the window by up to one timeout: with 200 ms, a
        /// Receive started at 150 ms can return at 350 ms.
        /// </summary>
        async Task<List<string>> ReceiveStringAsync(int port, IPAddress IP, TimeSpan duration)
        {
            using (UdpClient receiver = new UdpClient())
            {
                // Address reuse lets this socket bind even while another socket on the machine is
                // bound to the same port.
                receiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                receiver.ExclusiveAddressUse = false;
                receiver.Client.ReceiveTimeout = (int)duration.TotalMilliseconds;
                receiver.Client.Bind(new IPEndPoint(IPAddress.Any, port));

                DateTime endTime = DateTime.UtcNow.Add(duration);
                List<string> receivedPackets = new List<string>();
                IPEndPoint remoteIPEndPoint = new IPEndPoint(IPAddress.Any, 0);

                while (DateTime.UtcNow < endTime)
                {
                    try
                    {
                        // Receive blocks, so it runs on the thread pool; remoteIPEndPoint is
                        // filled in with the sender of each datagram.
                        byte[] receivedData = await Task.Run(() => receiver.Receive(ref remoteIPEndPoint)).ConfigureAwait(false);
                        string message = Encoding.UTF8.GetString(receivedData);
                        // Packets are kept only when their sender matches the address the
                        // current request went to.
                        if (remoteIPEndPoint.Address.ToString() == IP.ToString())
                            receivedPackets.Add(message);
                    }
                    catch
                    {
                    }
                }

                return receivedPackets;
            }
        }

        /// <summary>
        /// Sends one datagram without waiting for a reply. The send has a 500 ms timeout, and any
        /// send error is logged and rethrown to the caller. The lock is released in finally whether
        /// or not the send succeeds.
        /// </summary>
        public async Task SendMessageAsync(string sendMessage, IPAddress IP)
        {
            byte[] datagram = Encoding.ASCII.GetBytes(sendMessage);

            await this.deviceCommLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                using (UdpClient client = new UdpClient())
                {
                    try
                    {
                        client.Client.SendTimeout = 500;
                        await client.SendAsync(datagram, datagram.Length, IP.ToString(), sendport).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warning("from Melbevik ALX: error sending message on port {port} with error {ex}", Logger.LogParams(sendport, ex));
                        throw ex;
                    }
                }
            }
            finally
            {
                this.deviceCommLocker.Release();
            }
        }

        /// <summary>
        /// Calls SendAndReceiveMessageAsync up to 3 times, so up to 30 UDP attempts in all. It
        /// returns the first reply that begins with resultPrefix, with the prefix and trailing NUL
        /// characters removed. For example, with the prefix "#TEMP=" the reply "#TEMP=45\0\0" gives
        /// "45". Replies that do not match cost a full round, and after the third round it throws.
        /// </summary>
        public async Task<string> ProcessGetMessageAsync(string sendMessage, string resultPrefix, IPAddress IP)
        {
            var retries = 0;

            while (retries < 3)
            {
                var result = await SendAndReceiveMessageAsync(sendMessage, IP).ConfigureAwait(false);
                if (result.Count == 0)
                {
                    Logger.Warning("from Melbevik ALX: Did not receive any response from ALX at IP {ip}", IP.ToString());
                }
                else
                { 
                    foreach (var message in result)
                    {
                        if (message.Length >= resultPrefix.Length && resultPrefix == message.Substring(0, resultPrefix.Length))
                        {
                            return message.Substring(resultPrefix.Length).TrimEnd('\0');
                        }
                    }
                }

                retries++;
            }
            throw new Exception("Did not receive a valid response from ALX Speaker with IP: " + IP.ToString());
        }

        /// <summary>
        /// Returns the third comma-separated field when it parses as an address. Otherwise it keeps
        /// the earlier Gateway value, or returns IPAddress.None if none was ever set. This prefix
        /// has no "=", unlike the one in SetIPAsync, so whatever follows the prefix stays on the
        /// first field, which is not read here.
        /// </summary>
        public async Task<IPAddress> GetGatewayAsync()
        {
            string nicprop = await ProcessGetMessageAsync("#GET_NIC_PROPERTIES", "#NIC_PROPERTIES", this.IP);
            string[] values = nicprop.Split(new string[] { "," }, StringSplitOptions.None);

            if (values.Length > 2)
            {
                if (IPAddress.TryParse(values[2], out var gateway)) Gateway = gateway;
            }

            return Gateway ?? IPAddress.None;
        }

        /// <summary>
        /// Same reply as GetGatewayAsync, but reads the second field; an unparsable field leaves
        /// SubnetMask unchanged.
        /// </summary>
        public async Task<IPAddress> GetSubnetMaskAsync()
        {
            string nicprop = await ProcessGetMessageAsync("#GET_NIC_PROPERTIES", "#NIC_PROPERTIES", this.IP);
            string[] values = nicprop.Split(new string[] { "," }, StringSplitOptions.None);

            if (values.Length > 1)
            {
                if (IPAddress.TryParse(values[1], out var subnetMask)) SubnetMask = subnetMask;
            }
            return SubnetMask ?? IPAddress.None;
        }

        /// <summary>
        /// Reads the two characters at index 2 and 3 of the reply as hex and prepends "ALX". For
        /// example, the characters "10" give 16 and "ALX16". That name is then parsed
        /// case-insensitively into ALXType. A failed parse yields default(ALXType), and a reply
        /// shorter than 4 characters throws.
        /// </summary>
        public async Task<ALXType> GetTypeAsync()
        {
            string type = await ProcessGetMessageAsync("#GET_MODEL_TYPE", "#MODEL_TYPE=", this.IP).ConfigureAwait(false);
            string alxconfiguration = "ALX" + Convert.ToInt32(type.Substring(2, 2), 16).ToString();
            System.Enum.TryParse(alxconfiguration, true, out ALXType alxtype);
            return alxtype;
        }

        /// <summary>
        /// Builds a list of (category, code) pairs from three queries: the model type compared with
        /// the cached ALXType, the temperature bounds and a fault bitmask. Any error in any step is
        /// logged and rethrown as InvalidOperationException, so callers never get a partial list.
        /// </summary>
        public async Task<List<Tuple<ushort, ushort>>> GetFaultsAsync()
        {
            List<Tuple<ushort, ushort>> faultList = new List<Tuple<ushort, ushort>>();
            try
            {
                var typeReceived = await GetTypeAsync().ConfigureAwait(false);
                Logger.Info("from Melbevik ALX: received type {typeReceived}", typeReceived.ToString());
                // A null ALXType, when GetModelAsync has not run yet, compares unequal, so that
                // entry is added.
                if (ALXType != typeReceived)
                {
                    faultList.Add(new Tuple<ushort, ushort>(3, 101));
                }

                
                // The reply must be a plain integer; anything else throws and ends up as the
                // InvalidOperationException below.
                int temp = int.Parse(await GetTempAsync().ConfigureAwait(false));
                Logger.Info("from Melbevik ALX: received temp {temp}", Logger.LogParams(temp));
                // The bounds are exclusive, so 20 and 80 themselves add no entry.
                if (temp < 20)
                {
                    //Temp too low
                    faultList.Add(new Tuple<ushort, ushort>(5, 1));
                }
                if (temp > 80)
                {
                    //Temp too high
                    faultList.Add(new Tuple<ushort, ushort>(5, 2));
                }

                
                string faults = await ProcessGetMessageAsync("#GET_FAULTS", "#FAULTS=", this.IP).ConfigureAwait(false);
                Logger.Info("from Melbevik ALX: received faults {faults}", faults);
                string[] values = faults.Split(new string[] { "," }, StringSplitOptions.None);

                // The first six comma fields are parsed as hex bytes; fewer than six fields
                // throws. Each set bit gives code bitIndex + 1 + byteIndex * 8, in the range 1 to
                // 48. For example, a second field of "05" has bits 0 and 2 set, giving 11 and then
                // 9, since the bits are scanned from high to low.
                byte[] speakerFaultArray = new byte[6];
                for (int byteIndex = 0; byteIndex < 6; byteIndex++)
                {
                    speakerFaultArray[byteIndex] = Convert.ToByte(values[byteIndex], 16);
                    //Check each bit of each byte in speakerfaultarray
                    for (int bitIndex = 7; bitIndex >= 0; bitIndex--)
                    {
                        Byte mask = (Byte)(1 << bitIndex);
                        //if fault value is 1, fault exists on bitindex
                        if (((speakerFaultArray[byteIndex] & mask) >> bitIndex) == 1)
                        {
                            Logger.Info("from Melbevik ALX: Checking SpeakerFault{speaker} with value {error}", Logger.LogParams(byteIndex, speakerFaultArray[byteIndex]));
                            ushort speakerError = (ushort)((bitIndex + 1) + (byteIndex * 8)); //+1 to remove 0th element
                            //speakerXFault64 = speaker fault, and fault number
                            faultList.Add(new Tuple<ushort, ushort>(1, speakerError));
                            Logger.Info("from Melbevik ALX: adding fault: {1}, {2}", Logger.LogParams("1", speakerError));
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Error("from Melbevik ALX: Caught Exception parsing ALX Faults: {ex}", Ex.ToString());
                throw new InvalidOperationException("from Melbevik ALX: failed to retrieve faults from device");
            }

            return faultList;
        }

        /// <summary>
        /// Stores the reply in Location as well as returning it.
        /// </summary>
        public async Task<string> GetLocationAsync()
        {
            Location = await ProcessGetMessageAsync("#GET_LOCATION", "#LOCATION=", this.IP).ConfigureAwait(false);
            return Location;
        }

        /// <summary>
        /// Returns whatever was last assigned to Mac; no device query is made.
        /// </summary>
        public Task<string> GetMacAsync() => Task.FromResult(Mac);

        /// <summary>
        /// Sends only; the Description property is not updated here.
        /// </summary>
        public async Task SetDescriptionAsync(int desc)
        {
            await SendMessageAsync("#SET_DESCRIPTION=" + desc.ToString(), this.IP).ConfigureAwait(false);
        }

        public async Task SetStandbyAsync(int standby)
        {
            await SendMessageAsync("#SET_Standby=" + standby.ToString(), this.IP).ConfigureAwait(false);
        }

        public async Task<string> GetDescriptionAsync()
        {
            Description = await ProcessGetMessageAsync("#GET_DESCRIPTION", "#DESCRIPTION=", this.IP).ConfigureAwait(false);
            return Description;
        }

        /// <summary>
        /// Queries the device each time; the result is not stored on the subunit.
        /// </summary>
        public async Task<string> GetDanteMACAsync()
        {
            string mac = await ProcessGetMessageAsync("#GET_DANTE_MAC", "#DANTE_MAC=", this.IP).ConfigureAwait(false);
            return mac;
        }

        /// <summary>
        /// The constructor adds one GenericDanteDevice, so this reaches it unless the list has been
        /// changed through IContainsSubunits.SubUnits.
        /// </summary>
        public async Task<string> GetDanteNameAsync()
        {
            return await this.DanteModules.FirstOrDefault().GetNameAsync().ConfigureAwait(false);
        }

        public async Task<string> GetSerialAsync()
        {
            return await ProcessGetMessageAsync("#GET_SERIAL", "#SERIAL=", this.IP).ConfigureAwait(false);
        }

        public async Task<string> GetDevInfoAsync()
        {
            return await ProcessGetMessageAsync("#GET_DEVINFO", "#DEVINF2_", this.IP).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the device's name in Name, replacing any value set locally by SetNameAsync.
        /// </summary>
        public async Task<string> GetNameAsync()
        {
            Name = await ProcessGetMessageAsync("#GET_USERNAME", "#USERNAME=", this.IP).ConfigureAwait(false);
            return Name;
        }

        public async Task<string> GetTempAsync()
        {
            return await ProcessGetMessageAsync("#GET_TEMP", "#TEMP=", this.IP).ConfigureAwait(false);
        }

        public async Task<string> GetUptimeAsync()
        {
            return await ProcessGetMessageAsync("#GET_UPTIME", "#UPTIME=", this.IP).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the Version property; the device is not asked.
        /// </summary>
        public Task<DeviceVersion> GetVersionAsync() => Task.FromResult(Version);

        /// <summary>
        /// Each of these overloads fills the missing values from the current properties. A null
        /// that reaches the full overload is replaced there, after a fresh read from the device.
        /// </summary>
        public Task SetSubnetMaskAsync(IPAddress subnetMask) => SetIPAsync(IP, subnetMask, Gateway);

        public Task SetGatewayAsync(IPAddress gateway) => SetIPAsync(IP, SubnetMask, gateway);

        public Task SetIPAsync(IPAddress ip) => SetIPAsync(ip, SubnetMask);

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) => SetIPAsync(ip, subnetMask, Gateway);

        /// <summary>
        /// First it refreshes the mask and gateway from the device and replaces null arguments with
        /// them. Then it reads the store counter, sends the new settings to the current IP and
        /// polls the new IP until the reported settings match. Last, it repeats SET_STORE until the
        /// store counter rises. Only then are the properties updated, the cache invalidated and the
        /// events raised. If either loop runs out without an exception on its last attempt, the
        /// method continues or returns quietly, and in that case IP is not changed.
        /// </summary>
        public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // These throw if the device does not answer, which stops the change before anything is
            // sent.
            await GetSubnetMaskAsync();
            await GetGatewayAsync();

            if (ip == null) { ip = this.IP ?? throw new ArgumentNullException("ip", "Must provide IP if property not already set"); };
            if (subnetMask == null) { subnetMask = this.SubnetMask ?? throw new ArgumentNullException("ip", "Must provide Subnet Mask if property not already set"); };
            if (gateway == null) { gateway = this.Gateway ?? throw new ArgumentNullException("ip", "Must provide Gateway if property not already set"); };

			// The counter read before the change is the baseline; the change counts as committed
			// only once a later read is higher.
			var beforeStores = await ProcessGetMessageAsync("#GET_STORE", "#STORE=", this.IP).ConfigureAwait(false);

            // Sent to the old address; every step after this talks to the new one.
            await SendMessageAsync("#SET_NIC_PROPERTIES=" + ip.ToString() + "," + subnetMask.ToString() + "," + gateway.ToString(), this.IP).ConfigureAwait(false);

            await Task.Delay(500);
            int maxretries = 20;

            //verify IP change was comitted to device
            {
                int retries = 0;
                while (true)
                {
                    // Attempts are numbered 0 through 20, so there are 21. An exception on attempt
                    // 20 is rethrown, while earlier ones are swallowed. Each attempt can itself
                    // take up to 30 UDP exchanges.
                    if (retries > maxretries)
                    {
                        break;
                    }
                    try
                    {
                        string nicprop = await ProcessGetMessageAsync("#GET_NIC_PROPERTIES", "#NIC_PROPERTIES=", ip);
                        string[] values = nicprop.Split(new string[] { "," }, StringSplitOptions.None);

                        if (values.Length > 2)
                        {
                            if (IPAddress.TryParse(values[0], out var newIP) && IPAddress.TryParse(values[1], out var newSubnetMask) && IPAddress.TryParse(values[2], out var newGateway))
                            {
                                // All three values must equal the requested ones in string form; a
                                // mismatch or an unparsable field just counts as one more attempt.
                                if ((ip ?? IPAddress.None).ToString() == newIP.ToString()
                                    && (subnetMask ?? IPAddress.None).ToString() == newSubnetMask.ToString()
                                    && gateway.ToString() == newGateway.ToString())
                                { break; }
                            }
                            newIP = null;
                            newSubnetMask = null;
                            newGateway = null;
                        }
                    }
                    catch (Exception e)
                    {
                        if (retries == maxretries) throw e;
                    }
                    retries++;
                }
            }

            //set/verify new stores
            {
                int retries = 0;
                while (true)
                {
                    if (retries > maxretries)
                    {
                        break;
                    }
                    try
                    {
                        // Sent again on every attempt, so the device can get SET_STORE more than
                        // once.
                        await SendMessageAsync("#SET_STORE", ip).ConfigureAwait(false);

                        string afterStores = await ProcessGetMessageAsync("#GET_STORE", "#STORE=", ip).ConfigureAwait(false);

                        // For example, a baseline of "7" and a later read of "8" is accepted,
                        // while equal values lead to another attempt; a reply that is not an
                        // integer throws.
                        if (int.Parse(beforeStores) < int.Parse(afterStores))
                        {
                            // The old address is kept so the IPAddressChanged handlers can tell
                            // which address was replaced.
                            var oldIP = IP;
                            Gateway = gateway;
                            SubnetMask = subnetMask;
                            IP = ip;
                            // Marks the model cache dirty so the next GetModelAsync queries the
                            // device at its new address.
                            await InvalidateCacheAsync().ConfigureAwait(false);
                            this.IPAddressChanged?.Invoke(this, new IPChangedEventArgs(this, oldIP));
                            if (!RebootOnUpdate) OnRebootRequired(new RebootRequiredEventArgs(this, "Network settings changed"));
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        if (retries == maxretries) throw e;
                    }
                    retries++;
                }
            }
        }

        /// <summary>
        /// Sent to the limited broadcast address; the device to change is named by its MAC in the
        /// message. Each octet is zero-padded to three digits and the MAC is upper-cased.
        /// </summary>
        public async Task SetIPWithUDPBroadcastAsync(IPAddress ip, string mac)
        {
            await SendMessageAsync(
                "#CHANGEIP=" + PadSubnetsWithZeros(ip.ToString()) + ":" + mac.ToUpper(),
                IPAddress.Parse("255.255.255.255")
                ).ConfigureAwait(false);
        }

        /// <summary>
        /// PadLeft never shortens, so an octet of 5 becomes "005" while 192 stays "192".
        /// </summary>
        private static string PadSubnetsWithZeros(string ipAddress)
        {
            var subnets = ipAddress.Split('.');
            var paddedSubnets = string.Join(".", subnets.Select(subnet => subnet.PadLeft(3, '0')));
            return paddedSubnets;
        }

        /// <summary>
        /// Takes _modelLocker so it waits for a model refresh in progress; the next GetModelAsync
        /// then queries the device whatever LastResponse says.
        /// </summary>
        private async Task InvalidateCacheAsync()
        {
            await this._modelLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                this._cacheDirty = true;
            }
            finally
            {
                this._modelLocker.Release();
            }

        }
        /// <summary>
        /// The property is set before sending, so it holds the new value even if the send throws.
        /// </summary>
        public async Task SetLocationAsync(string location)
        {
            Location = location;
            await SendMessageAsync("#SET_LOCATION=" + location, this.IP).ConfigureAwait(false);
        }

        /// <summary>
        /// Changes only the local property; no command is sent, and the next GetNameAsync
        /// overwrites it.
        /// </summary>
        public Task SetNameAsync(string name) => Task.FromResult(Name = name);

        /// <summary>
        /// Events fire only on a real change; setting the current value again raises nothing.
        /// </summary>
        public bool IsOnline
        {
            get => this._isOnline;
            set
            {
                if (this._isOnline != value)
                {
                    this._isOnline = value;
                    if (this._isOnline) OnCameOnline(new CameOnlineEventArgs(this));
                    else OnCameOffline(new CameOfflineEventArgs(this));
                }
            }
        }

        public IEnumerable<IAudioOutputChannel> Channels => this._channels;

        /// <summary>
        /// Channel numbers are 1-based: 1 maps to index 0, and any other number throws from
        /// ElementAt because there is only one channel.
        /// </summary>
        public IAudioOutputChannel this[int channelNumber] => ((IHasAudioOutputs<IAudioOutputChannel>)this).Channels.ElementAt(channelNumber - 1);

        /// <summary>
        /// DanteModules filters this list with OfType, so an ISubunit of another type added through
        /// IContainsSubunits.SubUnits is left out there.
        /// </summary>
        protected readonly List<ISubunit> _danteModules = new List<ISubunit>(1);

        IList<ISubunit> IContainsSubunits.SubUnits => this._danteModules;

        IEnumerable<IDanteModule> IContainsSubunits<IDanteModule>.SubUnits => this.DanteModules;

        public IEnumerable<GenericDanteDevice> DanteModules
        {
            get
            {
                return this._danteModules.OfType<GenericDanteDevice>();
            }
        }

        /// <summary>
        /// Set by SetLocateEnabledAsync and polled by the background notify loop that it starts.
        /// </summary>
        public bool LocateEnabled { get; private set; }

        /// <summary>
        /// The hyphenated forms match what ConvertALXTypeToUserDisplayedType produces, so Model
        /// values such as "ALX-16D" appear here next to the plain enum-style names.
        /// </summary>
        public IEnumerable<string> ValidModels
        {
            get
            {
                yield return "ALX4";
                yield return "ALX8";
                yield return "ALX16";
                yield return "ALX24";
                yield return "ALX32";
                yield return "ALX40";
                yield return "ALX48";
                yield return "ALX-4D";
                yield return "ALX-8D";
                yield return "ALX-16D";
                yield return "ALX-24D";
                yield return "ALX-32D";
                yield return "ALX-40D";
                yield return "ALX-48D";
                yield break;
            }
        }

        /// <summary>
        /// Raised synchronously from the IsOnline setter, which GetModelAsync calls while it holds
        /// _modelLocker.
        /// </summary>
        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            this.CameOnline?.Invoke(this, e);
        }

        protected virtual void OnCameOffline(CameOfflineEventArgs e)
        {
            this.CameOffline?.Invoke(this, e);
        }

        protected virtual void OnRebootRequired(RebootRequiredEventArgs e)
        {
            this.RebootRequired?.Invoke(this, e);
        }

        /// <summary>
        /// Fire-and-forget; nothing confirms that the device restarted.
        /// </summary>
        public async Task ResetAsync() 
        {
            await SendMessageAsync("#REBOOT=1", this.IP).ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing if the name is unchanged, and throws if the subunit's current name is null.
        /// Otherwise it POSTs the new name as JSON to DanteServicePath/devices/{current
        /// name}/rename. The local name and the cache are updated only after the POST returns, so a
        /// failed request, which Flurl reports by throwing, leaves both as they were.
        /// </summary>
        public virtual async Task SetDanteNameAsync(string danteName)
        {
            if (this.DanteModules.First().DanteName == danteName)
            {
                return; //nothing to do!
            }
            if (this.DanteModules.First().DanteName != null)
            {
                await Url.Combine(this.DanteServicePath, "devices", this.DanteModules.First().DanteName, "rename").PostJsonAsync(danteName).ConfigureAwait(false);
                this.DanteModules.First().DanteName = danteName;
                await this.InvalidateCacheAsync().ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("Dante Name is null.");
            }
        }

        /// <summary>
        /// GetNameAsync either returns a non-null string or throws, so this returns true or throws
        /// and never returns false.
        /// </summary>
        public async Task<bool> VerifyDeviceTypeAsync()
        {
            //it is a valid device if the device responds with its name
            return (await GetNameAsync().ConfigureAwait(false)) is not null;
        }

        public async Task<string> GetDanteModelNameAsync()
        {
            return await this.DanteModules.First().GetDanteModelNameAsync().ConfigureAwait(false);
        }

        public Task<bool> GetLocateEnabledAsync() => Task.FromResult(this.LocateEnabled);

        /// <summary>
        /// Sets the flag and returns without waiting. With a timeout, one loop sends SET_NOTIFY
        /// every 4 s for ceil(ms / 4000) rounds and then clears the flag. For example, 10 s gives 3
        /// rounds. A second loop starts on every call and keeps sending while the flag is true, so
        /// with a timeout both loops send.
        /// </summary>
        public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null)
        {
            this.LocateEnabled = enabled;
            if (enabled && timeout != null)
            {
                var intervals = (int)Math.Ceiling(timeout.Value.TotalMilliseconds / 4000);
                Task.Run(async () =>
                {
                    for (int i = 0; i < intervals; i++)
                    {
                        await SendMessageAsync("#SET_NOTIFY", IP).ConfigureAwait(false);
                        await Task.Delay(4000).ConfigureAwait(false);
                    }
                    await this.SetLocateEnabledAsync(false).ConfigureAwait(false);
                }).Forget();
            }

            // When the flag is false this loop checks once and exits; its exceptions are discarded
            // by Forget.
            Task.Run(async () =>
            {
                while (await this.GetLocateEnabledAsync().ConfigureAwait(false))
                {
                    await SendMessageAsync("#SET_NOTIFY", IP).ConfigureAwait(false);
                    await Task.Delay(4000).ConfigureAwait(false);
                }
            }).Forget();
        }

        /// <summary>
        /// Splits off the last one or two digits and inserts "-" before them and "D" after, so
        /// "ALX16" becomes "ALX-16D". Input with no trailing digit is returned unchanged.
        /// </summary>
        private static string ConvertALXTypeToUserDisplayedType(string input)
        {
            Match match = Regex.Match(input, @"^(.*?)(\d{1,2})$");

            if (match.Success)
            {
                string prefix = match.Groups[1].Value;
                string number = match.Groups[2].Value;
                return prefix + "-" + number + "D";
            }
            else return input;
        }

        /// <summary>
        /// A cached model older than this, measured from LastResponse, is queried again.
        /// </summary>
        public static TimeSpan ModelCacheTime { get; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Under _modelLocker, it queries the device when the cache is over 10 s old or dirty. On
        /// success it updates ALXType, Model and the timestamp and sets IsOnline. Otherwise it
        /// returns the cached Model, or "" if that is null. Any failure sets IsOnline to false,
        /// raising CameOffline if it was online, and rethrows. With LastResponse 4 s old and a
        /// clean cache nothing is sent; at 11 s the device is asked.
        /// </summary>
        public async Task<string> GetModelAsync()
        {
            await this._modelLocker.WaitAsync();
            try
            {
                if ((DateTime.Now - this.LastResponse > ModelCacheTime) || this._cacheDirty)
                {
                    this.ALXType = await this.GetTypeAsync().ConfigureAwait(false);
                    this.Model = ConvertALXTypeToUserDisplayedType(this.ALXType.ToString());
                    this.IsOnline = true;
                    this._cacheDirty = false;
                    this.LastResponse = DateTime.Now;
                    return this.Model;
                }
                return this.Model ?? "";

            }
            catch
            {
                this.IsOnline = false;
                throw;
            }
            finally
            {
                this._modelLocker.Release();
            }
        }

        /// <summary>
        /// Starts true so the first GetModelAsync always queries; SetIPAsync and SetDanteNameAsync
        /// set it again through InvalidateCacheAsync.
        /// </summary>
        private bool _cacheDirty = true;

        
        /// <summary>
        /// Keeps the levels locally and sends or reads them through the owner, sharing the owner's
        /// lock and retries.
        /// </summary>
        public class ALXAudioOutputChannel : IAudioOutputChannel, IOutputChannel, IBgmListenerChannel
        {
            public ALXAudioOutputChannel(ALXD owner, int channelNumber)
            {
                this.Owner = owner;
                this.ChannelNumber = channelNumber;
            }

            public ALXD Owner { get; }
            public int ChannelNumber { get; }
            public double ChannelLevel { get; set; }
            public double BgmLevel { get; set; }

            /// <summary>
            /// The local level is stored before sending and stays even if the send throws.
            /// </summary>
            public async Task SetChannelLevelAsync(double level)
            {
                this.ChannelLevel = level;
                await this.Owner.SendMessageAsync("#SET_MAIN_VOLUME=" + level.ToString(), this.Owner.IP).ConfigureAwait(false);
            }

            /// <summary>
            /// Makes up to 3 rounds of SendAndReceiveMessageAsync and looks for a reply starting
            /// with "#VOLUME:L=". It parses the text between that prefix and the next ':', so
            /// "#VOLUME:L=12:…" gives 12. A parse failure returns 0, and a missing ':' throws.
            /// ChannelLevel is not updated.
            /// </summary>
            public async Task<double> GetChannelLevelAsync()
            {
                var retries = 0;
                var maxRetries = 3;

                while (retries < maxRetries)
                {
                    var result = await this.Owner.SendAndReceiveMessageAsync("#GET_VOLUME", this.Owner.IP).ConfigureAwait(false);
                    string resultPrefix = "#VOLUME:L=";
                    foreach (string message in result)
                    {
                        if (message.Length >= resultPrefix.Length && resultPrefix == message.Substring(0, resultPrefix.Length))
                        {
                            string trimmedresult = message.Substring(resultPrefix.Length);
                            double.TryParse(trimmedresult.Substring(0, trimmedresult.IndexOf(':')), out var volumeLevel);
                            return volumeLevel;
                        }
                    }
                    retries++;
                }
                throw new Exception("Did not receive response a valid response in " + maxRetries + " attempts.");
            }

            /// <summary>
            /// Sends the same main-volume command as SetChannelLevelAsync, so on the device this
            /// has the same effect; only the local property differs.
            /// </summary>
            public async Task SetBgmLevelAsync(double level)
            {
                this.BgmLevel = level;
                await this.Owner.SendMessageAsync("#SET_MAIN_VOLUME=" + level.ToString(), this.Owner.IP).ConfigureAwait(false);
            }
            /// <summary>
            /// Returns the channel level read from the device, since there is no separate query for
            /// it.
            /// </summary>
            public async Task<double> GetBgmLevelAsync()
            {
                return await GetChannelLevelAsync();
            }

        }
    }


}
