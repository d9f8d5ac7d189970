/*
 * Discovers Dante devices over mDNS. Start binds one UDP socket to port 5353 on each IPv4 unicast
 * address of every interface that is up, and joins each socket to the group 224.0.0.251. It then
 * sends a PTR query for every entry in Questions, once and then again on a timer. Each socket's
 * receive callback parses responses, raises DeviceFound for the device names it finds, and re-arms
 * itself until the CancellationTokenSource passed to Start is cancelled. Cancellation closes and
 * drops all sockets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Timers;
using Evvofen.Communication.mDNS.Discovery.Discovery;
using Timer = System.Timers.Timer;

namespace Evvofen.En54.Communication.Dante.Discovery.Discovery
{
    public class DanteDiscoveryServer
    {
        /// <summary>
        /// Set by Start; ReceiveCallback reads it, so receives are only ever armed after it holds a
        /// value.
        /// </summary>
        private CancellationTokenSource canceller = null;
        private Timer queryTimer;

        /// <summary>
        /// Answer record names are compared with this exact string; the default question
        /// "_netaudio-arc" plus the appended "_udp" and "local" labels queries this same name.
        /// </summary>
        private const string danteServiceName = "_netaudio-arc._udp.local";

        private readonly List<UdpClient> sockets = new List<UdpClient> ();

        public TimeSpan MdnsBroadcastInterval { get; private set; }
        /// <summary>
        /// Bare service labels; SendQuery reads the list on every send, so changes made after Start
        /// reach the next timer query.
        /// </summary>
        public List<string> Questions { get; }

        public event EventHandler<DanteDeviceFoundEventArgs> DeviceFound;

        public DanteDiscoveryServer(bool addDefaultDanteQuestions = true)
        {
            this.Questions = new List<string>();
            if (addDefaultDanteQuestions)
            {
                Questions.Add("_netaudio-arc");
                Questions.Add("_dante-safe");
            }
        }

        public void Start(CancellationTokenSource cts, int queryIntervalSeconds)
        {
            // A second Start with the same live source is ignored, and one with a different source
            // throws; once the old source is cancelled, Start may run again.
            if (canceller != null && !canceller.IsCancellationRequested)
            {
                if (cts == canceller)
                    return;
                else
                {
                    throw new InvalidOperationException($"Discovery Server is already started");
                }
            }

            MdnsBroadcastInterval = TimeSpan.FromSeconds(queryIntervalSeconds);

            canceller = cts;
            // When the token is cancelled, this callback sees cancellation requested and closes
            // and clears every socket, which also ends the pending receives.
            canceller.Token.Register(() =>
            {
                if (!canceller.IsCancellationRequested)
                    canceller.Cancel();
                else
                {
                    sockets.ForEach(a => a.Close());
                    sockets.Clear();
                }
            });
            foreach (var adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Where(a => a.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up))
            {
                var ipProperties = adapter.GetIPProperties();
                if (ipProperties != null)
                    foreach (var address in ipProperties.UnicastAddresses.Where(a => a.Address?.AddressFamily == AddressFamily.InterNetwork && a.PrefixOrigin != System.Net.NetworkInformation.PrefixOrigin.WellKnown))
                    {
                        UdpClient soc = null;
                        try
                        {
                            soc = new UdpClient()
                            {
                                ExclusiveAddressUse = false,
                                Ttl = 128,  // allows the data to go outside of subnets
                                MulticastLoopback = true
                            };
                            // Address reuse lets this socket share port 5353 with other mDNS
                            // listeners on the same host.
                            soc.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                            soc.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, false);
                            soc.Client.Bind(new IPEndPoint(address.Address, 5353));
                            // Passing the local address picks the interface that joins the group,
                            // so each adapter gets its own membership.
                            soc.JoinMulticastGroup(IPAddress.Parse("224.0.0.251"), address.Address);
                            soc.BeginReceive(new AsyncCallback(ReceiveCallback), soc);
                            sockets.Add(soc);
                        }
                        catch (Exception)
                        {
                            // A socket setup failure skips only this address; the others still
                            // take part in discovery.
                            soc?.Close();
                            continue;
                        }
                    }
            }
            SendQuery();
            // An interval of zero or less sends only the single query above.
            if (queryIntervalSeconds > 0)
            {
                var token = canceller.Token;
                queryTimer = new Timer() { Interval = MdnsBroadcastInterval.TotalMilliseconds };
                // The lambda captures this timer in a local, so a later Start that replaces
                // queryTimer does not change which timer stops here.
                var timer = queryTimer;
                queryTimer.Elapsed += (object sender, ElapsedEventArgs e) =>
                {
                    SendQuery();
                    // The query goes out before the check; after cancellation the socket list has
                    // been cleared, so that last send reaches no one.
                    if (token.IsCancellationRequested) { timer.Stop(); timer.Dispose(); }
                };
                queryTimer.Start();
            }
        }

        private void SendQuery()
        {

            List<byte> data = new List<byte>();
            // DNS header: ID and flags are zero; the question count is reversed into big-endian on
            // a little-endian host, and the three record counts are zero.
            data.AddRange(BitConverter.GetBytes((UInt16)0));
            data.AddRange(BitConverter.GetBytes((UInt16)0));
            data.AddRange(BitConverter.GetBytes((UInt16)Questions.Count()).Reverse()); //Questions
            data.AddRange(BitConverter.GetBytes((UInt16)0));
            data.AddRange(BitConverter.GetBytes((UInt16)0));
            data.AddRange(BitConverter.GetBytes((UInt16)0));

            foreach (string question in Questions)
            {
                // Each name is written as length-prefixed labels, and the empty last label gives
                // the terminating zero byte; "_netaudio-arc" becomes 13, its 13 bytes, 4 "_udp", 5
                // "local", 0.
                var parts = new List<string>() { question, "_udp", "local", string.Empty };
                foreach (var segment in parts)
                {
                    var bytes = Encoding.UTF8.GetBytes(segment);
                    data.Add((byte)bytes.Length);
                    data.AddRange(bytes);
                }
                // On a little-endian host these write 00 0C and 00 01, which is QTYPE 12 (PTR) and
                // QCLASS 1 (IN) in network order.
                data.AddRange(BitConverter.GetBytes((UInt16)0x0c00));
                data.AddRange(BitConverter.GetBytes((UInt16)0x0100));
            }

            sockets?.ForEach(a => a.Send(data.ToArray(), data.Count, new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353)));
        }

        private class MdnsAnswer
        {
            public string Name { get; set; }
            public UInt16 Type { get; set; }
            public UInt16 Class { get; set; }
            public UInt32 TimeToLive { get; set; }

            public string DomainName { get; set; }
            public IPAddress HostAddress { get; set; }
            public byte[] RData { get; set; }
        }

        /// <summary>
        /// Reads one resource record: name, type, class, TTL and data length. For PTR the data is
        /// read as a domain name, for A as an address from the given byte count, and for anything
        /// else as raw bytes.
        /// </summary>
        private static MdnsAnswer Parse_mDNSAnswer(Pointer p)
        {
            var a = new MdnsAnswer();

            a.Name = p.ReadDomain();
            a.Type = (UInt16)p.ReadShort();
            a.Class = (UInt16)p.ReadShort();
            a.TimeToLive = (UInt32)p.ReadInt();
            var dataLength = p.ReadShort();

            if (a.Type == 12)
                a.DomainName = p.ReadDomain();        // PTR
            else if (a.Type == 1)
                a.HostAddress = new IPAddress(p.ReadBytes(dataLength)); // A
            else
                a.RData = p.ReadBytes(dataLength);    // Raw Data

            return a;
        }

        /// <summary>
        /// Replaced by each datagram EndReceive returns; the lock in ReceiveCallback keeps sockets
        /// from sharing it at the same time.
        /// </summary>
        private byte[] bytes = new byte[4096];
        private void ReceiveCallback(IAsyncResult ar)
        {
            // Returning here without re-arming ends the receive loop for this socket.
            if (ar.IsCompleted && canceller.IsCancellationRequested)
            {
                return;
            }

            lock (this)
            {
                UdpClient s = ar.AsyncState as UdpClient;
                if (s == null)
                    return;

                try
                {
                    IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                    bytes = s.EndReceive(ar, ref ep);

                    // The reader starts at offset 2, so the next byte read is the first flags
                    // byte, whose high bit marks a response rather than a query.
                    var p = new Pointer(bytes, 2);
                    if (ep != null)
                    {
                        if (((p.ReadByte() & 0x80) != 0))
                        {
                            var ipAddress = ep.Address.ToString();
                            var deviceRecord = new DanteModuleRecord(ipAddress)
                            {
                                LastResponse = DateTime.Now
                            };

                            p.SetPosition(4);
                            var numQuestions = p.ReadShort();
                            var numRecords = p.ReadShort();
                            var numAuthority = p.ReadShort();
                            var numAdditional = p.ReadShort();

                            // Questions echoed in the response are read only to move past them.
                            while (numQuestions > 0)
                            {
                                var questionName = p.ReadDomain();
                                Int16 questionType = p.ReadShort();
                                Int16 questionClass = p.ReadShort();

                                numQuestions -= 1;
                            }

                            MdnsAnswer dnsAnswer = null;
                            while (numRecords > 0)
                            {
                                var answer = Parse_mDNSAnswer(p);
                                numRecords--;
                                // For a PTR such as "Amp1._netaudio-arc._udp.local", the suffix is
                                // stripped to leave "Amp1"; if several match, the last one wins.
                                if (answer.Name == danteServiceName)
                                {
                                    dnsAnswer = answer;
                                    dnsAnswer.DomainName = dnsAnswer.DomainName.Replace("." + danteServiceName, "");
                                }
                            }

                            // Each authority record carrying a PTR name is reported at once with
                            // the datagram's source address and its unstripped name; all of them
                            // share one deviceRecord.
                            while (numAuthority > 0)
                            {
                                var discovery = Parse_mDNSAnswer(p);
                                numAuthority -= 1;
                                if (discovery.DomainName != null)
                                    OnDeviceFound(ipAddress, deviceRecord, discovery.DomainName);
                            }
                            while (numAdditional > 0)
                            {
                                var additional = Parse_mDNSAnswer(p);
                                numAdditional -= 1;
                                // An A record named "Amp1.local" reduces to "Amp1" and matches, so
                                // its address replaces the sender's address for this device.
                                if (additional.Type == 0x01 && dnsAnswer?.DomainName == additional.Name.Replace(".local", ""))
                                {
                                    dnsAnswer.HostAddress = additional.HostAddress;
                                }
                            }
                            ipAddress = dnsAnswer?.HostAddress?.ToString() ?? ipAddress;
                            if (dnsAnswer != null)
                                OnDeviceFound(ipAddress, new DanteModuleRecord(ipAddress), dnsAnswer.DomainName);

                        }
                    }
                }
                catch (Exception ex)
                {
                    // A malformed datagram is only logged, and the finally block still re-arms the
                    // receive.
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    try
                    {
                        // Cancellation can close the socket between this check and BeginReceive;
                        // the ObjectDisposedException that follows is swallowed.
                        if (!canceller.IsCancellationRequested)
                            s.BeginReceive(new AsyncCallback(ReceiveCallback), s);
                    }
                    catch (ObjectDisposedException) { }
                }
            }
        }

        /// <summary>
        /// Runs on the receive callback thread while its lock is held, so a slow DeviceFound
        /// handler delays datagrams on every socket.
        /// </summary>
        private void OnDeviceFound(string ip, DanteModuleRecord deviceRecord, string name)
        {
            if (!deviceRecord.DeviceNames.Contains(name))
                deviceRecord.DeviceNames.Add(name);
            DeviceFound?.Invoke(this, new DanteDeviceFoundEventArgs(ip, name));
        }
    }

    /// <summary>
    /// Values follow DNS resource record type codes.
    /// </summary>
    public enum DnsType
    {
        None = 0,
        ANAME = 1,
        NS = 2,
        SOA = 6,
        MX = 15
    }

    /// <summary>
    /// Values follow DNS class codes, with IN as 1.
    /// </summary>
    public enum DnsClass
    {
        None = 0,
        IN = 1,
        CS = 2,
        CH = 3,
        HS = 4
    }

    /// <summary>
    /// Values 0 to 5 follow the DNS response codes; Other is 6.
    /// </summary>
    public enum ReturnCode
    {
        Success = 0,
        FormatError = 1,
        ServerFailure = 2,
        NameError = 3,
        NotImplemented = 4,
        Refused = 5,
        Other = 6
    }
}
