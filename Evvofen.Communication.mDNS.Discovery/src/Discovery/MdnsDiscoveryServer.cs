/*
 * Discovers devices by sending mDNS PTR queries over every active IPv4 interface and parsing the
 * multicast replies. Callers add questions and then call Start. Start opens one UDP socket per
 * local IPv4 address on port 5353, sends a query at once and repeats it on a timer. Each socket's
 * receive callback parses a reply's answer, authority and additional records and raises
 * DanteDeviceFound or PelneTorDeviceFound. The CancellationTokenSource given to Start is the
 * shared stop signal: cancelling it closes the sockets, stops the timer and ends the receive
 * loops, and Stop and Dispose only cancel it.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Evvofen.Communication.mDNS.Discovery.Discovery
{
    public class MdnsDiscoveryServer:IDisposable {
        private CancellationTokenSource? _canceller;
        /// <summary>
        /// One socket per bound local IPv4 address; filled by Start and closed and cleared by the
        /// cancellation callback.
        /// </summary>
        private readonly List<UdpClient> _sockets = new List<UdpClient>();
        private Timer? _queryTimer;
        private const string NetAudioName = "_netaudio-arc";
        private const string DanteSafe = "_dante-safe";
        /// <summary>
        /// A record whose name equals this is taken as the service pointer in ReceiveCallback, and
        /// this suffix is stripped from its target.
        /// </summary>
        private const string DanteServiceName = "_netaudio-arc._udp.local";
        private const string PelneTorDeviceName = "_http._tcp.local";
        /// <summary>
        /// Holds the last received datagram; each receive replaces it, and the lock in
        /// ReceiveCallback keeps callbacks from different sockets from using it at once.
        /// </summary>
        private byte[] _bytes = new byte[4096];

        public MdnsDiscoveryServer() {
            this.Questions = new List<MdnsQuestion>();
            
        }
        /// <summary>
        /// Each default question is added only if no existing question already has that label, so
        /// repeated calls add nothing.
        /// </summary>
        public void AddDefaultDanteQuestions() {
            if (!this.Questions.Any(q => q.ContainsSection(NetAudioName))) {
                this.Questions.Add(new MdnsQuestion(NetAudioName, "_udp", "local"));
            }
            if (!this.Questions.Any(q => q.ContainsSection(DanteSafe))) {
                this.Questions.Add(new MdnsQuestion(DanteSafe, "_udp", "local"));
            }
        }
        /// <summary>
        /// Adds the same _http._tcp.local question as AddPelneTorQuestions; whichever runs first
        /// adds it and the other adds nothing.
        /// </summary>
        public void AddAtmosphereQuestions() {
            if (!this.Questions.Any(q => q.ContainsSection("_http"))) {
                this.Questions.Add(new MdnsQuestion("_http", "_tcp", "local"));
            }
        }
        /// <summary>
        /// Same check and question as AddAtmosphereQuestions.
        /// </summary>
        public void AddPelneTorQuestions() {
            if (!this.Questions.Any(q => q.ContainsSection("_http"))) {
                this.Questions.Add(new MdnsQuestion("_http", "_tcp", "local"));
            }
        }

        /// <summary>
        /// Set by Start from queryIntervalSeconds; zero or less means one query and no timer.
        /// </summary>
        public TimeSpan MdnsBroadcastInterval { get; private set; }

        /// <summary>
        /// Read again for every query, so questions added after Start go out with the next timer
        /// tick.
        /// </summary>
        public List<MdnsQuestion> Questions { get; }

        public event EventHandler<DanteDeviceFoundEventArgs>? DanteDeviceFound;
        public event EventHandler<PelneTorDeviceFoundEventArgs> PelneTorDeviceFound;

        /// <summary>
        /// A second call with the same still-active source returns at once, and one with a
        /// different source throws; after the previous source is cancelled, Start may run again
        /// with a new one.
        /// </summary>
        public void Start(CancellationTokenSource cts, int queryIntervalSeconds) {
            if (this._canceller != null && !this._canceller.IsCancellationRequested) {
                if (cts == this._canceller) {
                    return;
                } else if (cts != this._canceller) {
                    throw new InvalidOperationException("Discovery Server is already started");
                }
            }
            this.MdnsBroadcastInterval = TimeSpan.FromSeconds(queryIntervalSeconds);
            this._canceller = cts;
            // On cancellation, closes every socket and empties the list; errors while closing are
            // logged, not thrown.
            this._canceller.Token.Register(() => {
                if(!this._canceller.IsCancellationRequested) {
                    this._canceller.Cancel();
                } else {
                    try {
                        _sockets.ForEach(a => { a.Close(); });
                        _sockets.Clear();
                    }catch(Exception err) {
                        Logger.Exception(err);
                    }
                }
            });
            // Only interfaces that are up get sockets, and only for their IPv4 addresses whose
            // prefix origin is not WellKnown.
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces().Where(a => a.OperationalStatus == OperationalStatus.Up)) {
                var ipprop = nic.GetIPProperties();
                if (ipprop != null) foreach (var unicastAddress in ipprop.UnicastAddresses.Where(a => a.Address?.AddressFamily == AddressFamily.InterNetwork && a.PrefixOrigin != PrefixOrigin.WellKnown))
                {
                    UdpClient? socket = null;
                    try
                    {
                        // Address reuse lets this socket share port 5353 with other mDNS software.
                        // Loopback means this host's own queries also arrive, and ReceiveCallback
                        // drops them because their response bit is clear.
                        socket = new UdpClient {
                            ExclusiveAddressUse = false,
                            Ttl = 128,
                            MulticastLoopback = true
                        };
                        socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                        socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ExclusiveAddressUse, false);

                        // Binding to the specific address and joining the mDNS group on that same
                        // address ties each socket to one interface.
                        socket.Client.Bind(new IPEndPoint(unicastAddress.Address, 5353));
                        socket.JoinMulticastGroup(IPAddress.Parse("224.0.0.251"), unicastAddress.Address);

                        socket.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 255);

                        // Starts this socket's receive loop; ReceiveCallback re-arms it after each
                        // datagram until cancellation.
                        socket.BeginReceive(ReceiveCallback, socket);
                        _sockets.Add(socket);
                    }
                    catch(Exception err) {
                        Logger.Exception(err);
                        // A socket failure skips only this address; the others still take part
                        // in discovery.
                        socket?.Close();
                        continue;
                    }
                }
            }
           
            // The first query goes out now; the timer only adds repeats.
            this.SendQuery();
            if (queryIntervalSeconds > 0) {
                _queryTimer = new Timer {
                    Interval = this.MdnsBroadcastInterval.TotalMilliseconds
                };
                var timer = _queryTimer;
                // Captures this start's source, so a timer stops and disposes itself on its first
                // tick after that source is cancelled, even if Start has run again since.
                var canceller = this._canceller;
                timer.Elapsed += (sender, e) => {
                    if (canceller.IsCancellationRequested) {
                        timer.Stop();
                        timer.Dispose();
                        return;
                    }
                    this.SendQuery();
                };
                _queryTimer.Start();
            }
        }

        public void Stop() {
            this._canceller?.Cancel();
        }

        /// <summary>
        /// Builds a 12-byte DNS header followed by one PTR question per entry in Questions, then
        /// multicasts the same packet from every socket.
        /// </summary>
        private void SendQuery() {
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes((ushort)0)); //transactionId = 0
            data.AddRange(BitConverter.GetBytes((ushort)0)); //flags = 0
            // BitConverter writes little-endian on a little-endian machine, so the count is
            // reversed into network order; 2 questions become bytes 00 02.
            data.AddRange(BitConverter.GetBytes((ushort)this.Questions.Count).Reverse()); //number of questions
            data.AddRange(BitConverter.GetBytes((ushort)0)); //answer RRs = 0
            data.AddRange(BitConverter.GetBytes((ushort)0)); //Authority RRs
            data.AddRange(BitConverter.GetBytes((ushort)0)); //additional RRs

            foreach (var question in this.Questions) {
                // Each label is written as a length byte followed by its UTF-8 bytes, and the
                // appended empty label gives the closing zero byte: _http, _tcp, local becomes 05
                // _http 04 _tcp 05 local 00.
                foreach (string fragment in question.Sections.Append(string.Empty).ToArray()) {
                    var bytes = Encoding.UTF8.GetBytes(fragment);
                    data.Add((byte)bytes.Length);
                    data.AddRange(bytes);
                }
                // These constants are pre-swapped so that the little-endian output lands in the
                // packet as 00 0C and 00 01.
                data.AddRange(BitConverter.GetBytes((ushort)0x0C00)); //query type PTR
                data.AddRange(BitConverter.GetBytes((ushort)0x0100)); //query class IN
            }

            // A send error is logged rather than thrown, so it never escapes a timer tick.
            try {
                this._sockets?.ForEach(a => {
                    a.Send(data.ToArray(), data.Count, new IPEndPoint(IPAddress.Parse("224.0.0.251"), 5353));
                });
            }
            catch(Exception err) {
                Logger.Exception(err);
            }
            
        }

        /// <summary>
        /// Reads one resource record at the pointer: name, type, class, TTL and data length, then
        /// the data by type. Type 12 (PTR) fills DomainName, and type 1 (A) builds HostAddress from
        /// rdlength bytes. Any other type keeps the raw bytes and parses them as length-prefixed
        /// key=value strings.
        /// </summary>
        private static MDNSAnswer Parse_mDNSAnswer(Pointer p) {
            var answer = new MDNSAnswer {
                Name = p.ReadDomain(),
                Type = (ushort) p.ReadShort(),
                Class = (ushort) p.ReadShort(),
                TimeToLive = (uint) p.ReadInt()
            };
            short rdlength = p.ReadShort();
            if (answer.Type == 0x0C) {
                answer.DomainName = p.ReadDomain();
            } else if (answer.Type == 0x01) {
                answer.HostAddress = new IPAddress(p.ReadBytes(rdlength));
            } else {
                // A malformed record ends this parsing silently; any key values read before the
                // error are kept.
                try {
                    answer.RData = p.ReadBytes(rdlength);
                    // idx counts the bytes of RData used so far, including each length byte. For
                    // RData 03 'a' '=' '1' 00 with rdlength 5: len is 3 and idx 1, "a=1" is read
                    // and idx becomes 4, then len 0 is read, idx becomes 5 and the loop ends with
                    // {a: 1}.
                    var idx = 0;
                    var p2 = new Pointer(answer.RData, 0);
                    var len = p2.ReadByte();
                    if (len > 0) {
                        answer.KeyValues = new Dictionary<string,string>();
                        idx++;
                        while (len > 0 && idx < rdlength) {
                            var section = Encoding.UTF8.GetString(p2.ReadBytes(len));
                            idx += len;
                            // Empty pieces are removed before the count check, so "a=" and "a=b=c"
                            // are skipped while "a==b" is kept as a: b.
                            var kv = section.Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries);
                            if (kv.Length == 2) {
                                answer.KeyValues[kv[0]] = kv[1];
                            }

                            if (idx < rdlength) {
                                len = p2.ReadByte();
                                idx++;
                            }
                        }
                    }
                }
                catch {}
            }

            return answer;
        }

        /// <summary>
        /// Handles one datagram on one socket. Only DNS responses are parsed, and the finally block
        /// re-arms the socket unless cancellation was requested.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar) {
            // A completion after cancellation returns without re-arming, which ends that socket's
            // loop.
            if (ar.IsCompleted && this._canceller.IsCancellationRequested) {
                return;
            }
            // Callbacks from all sockets take this lock, so parsing and the raised events run one
            // at a time; a slow event handler delays every socket.
            lock (this) {
                var e = ar.AsyncState as UdpClient;
                if (e == null) {
                    return;
                }

                try {
                    var ep = new IPEndPoint(IPAddress.Any, 0);
                    this._bytes = e.EndReceive(ar, ref ep);
                    var p = new Pointer(this._bytes, 2);
                    // The high bit of the flags byte at offset 2 is the DNS response bit; queries,
                    // including this host's own looped-back ones, are ignored.
                    if (ep != null && (p.ReadByte() & 128) != 0) {
                        string ip = ep.Address.ToString();
                        // Offset 4 holds the four counts: questions, answers, authority records
                        // and additional records.
                        p.SetPosition(4);
                        var queryCount = p.ReadShort();
                        var answerCount = p.ReadShort();
                        var authCount = p.ReadShort();
                        var addCount = p.ReadShort();
                        // Echoed questions are read only to move the pointer past them to the
                        // first answer.
                        for (; queryCount > 0; queryCount--) {
                            p.ReadDomain();
                            p.ReadShort();
                            p.ReadShort();
                        }

                        // Each datagram keeps at most one service answer and one PelneTor
                        // candidate; a later service answer replaces an earlier one.
                        MDNSAnswer? netAudioAnswer = null;
                        MDNSAnswer? pelneTorAnswer = null;
                        while (answerCount > 0) {
                            var answer = Parse_mDNSAnswer(p);
                            answerCount--;
                            if (answer.Name == DanteServiceName) {
                                netAudioAnswer = answer;
                                // Leaves only the instance name, which the additional A records
                                // are matched against below.
                                netAudioAnswer.DomainName = netAudioAnswer.DomainName.Replace("." + DanteServiceName, "");
                            } else if (answer.Name.StartsWith("pelnetor-device") || answer.Name.StartsWith("pelnetor-apollo") || answer.DomainName?.ToLower().StartsWith("pelnetor-device")==true) {

                                // Keeps the candidate with the most key values; on a tie the later
                                // record wins because of <=.
                                if ((pelneTorAnswer?.KeyValues?.Count ?? 0) <= (answer.KeyValues?.Count ?? 0)) {
                                    pelneTorAnswer = answer;
                                }

                            }
                        }
                        // Every authority record that carried a PTR target raises DanteDeviceFound
                        // at once, with the sender's address.
                        while (authCount > 0) {
                            var answer = Parse_mDNSAnswer(p);
                            authCount--;
                            if (answer.DomainName != null) {
                                var record = new DanteModuleRecord(ip) { LastResponse = DateTime.Now };
                                this.OnDanteDeviceFound(ip, record, answer.DomainName);
                            }
                        }
                        while (addCount > 0) {
                            var answer = Parse_mDNSAnswer(p);
                            addCount--;
                            // An A record whose name minus .local equals the stripped instance
                            // name supplies the device's own address; instance dev1 matches A
                            // record dev1.local.
                            if (answer.Type == 0x01 && netAudioAnswer?.DomainName == answer.Name.Replace(".local", "")) {
                                netAudioAnswer.HostAddress = answer.HostAddress;
                            }else if (answer.Name.StartsWith("pelnetor-device") || answer.Name.StartsWith("pelnetor-apollo")) {
                                if ((pelneTorAnswer?.KeyValues?.Count ?? 0) <= (answer.KeyValues?.Count ?? 0)) {
                                    pelneTorAnswer = answer;
                                }
                            } else if(answer.DomainName?.ToLower().StartsWith("pelnetor-device")==true) {
                                if ((pelneTorAnswer?.KeyValues?.Count ?? 0) <= (answer.KeyValues?.Count ?? 0)) {
                                    pelneTorAnswer = answer;
                                }
                            }
                        }
                        if (netAudioAnswer != null) {
                            // Falls back to the datagram's source address when no matching A
                            // record arrived.
                            ip = netAudioAnswer.HostAddress?.ToString() ?? ip;
                            this.OnDanteDeviceFound(ip, new DanteModuleRecord(ip), netAudioAnswer.DomainName);
                        }
                        if (pelneTorAnswer != null) {
                            // The event gets the source endpoint, not an address taken from the
                            // records.
                            this.OnPelneTorDeviceFound(ep,pelneTorAnswer.KeyValues);
                        }
                    }
                }
                catch (Exception arg) {
                    // A parse error drops only the rest of this datagram; the finally block still
                    // re-arms the socket.
                    Console.WriteLine(arg.Message);
                }
                finally
                {
                    try
                    {
                        // Re-arming is skipped after cancellation, and the ObjectDisposedException
                        // from a socket already closed by the cancellation callback is ignored.
                        if (!this._canceller.IsCancellationRequested)
                        {
                            e.BeginReceive(ReceiveCallback, e);
                        }
                    }
                    catch (ObjectDisposedException) {}
                }
            }
        }

        /// <summary>
        /// Missing keys become null, and the two address lists are split on commas with empty items
        /// dropped, so "a,,b" gives two entries.
        /// </summary>
        private void OnPelneTorDeviceFound(IPEndPoint endpoint, Dictionary<string, string>? keyValues) {
            this.PelneTorDeviceFound?.Invoke(this,
                new PelneTorDeviceFoundEventArgs(endpoint, ExtractKey("type", keyValues),
                ExtractKey("model", keyValues), ExtractKey("ip-addresses", keyValues)?.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries), 
                 ExtractKey("mac-addresses", keyValues)?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), 
                ExtractKey("name", keyValues), 
                ExtractKey("location", keyValues), 
                ExtractKey("firmware-version", keyValues),
                ExtractKey("software-version", keyValues),
                ExtractKey("serial-number", keyValues)));
        }
        private static string? ExtractKey(string key, Dictionary<string, string>? keyValues) {
            // Returns null both when the dictionary is null and when the key is absent.
            return keyValues?.ContainsKey(key) == true?keyValues[key]:null;
        }
        /// <summary>
        /// One parsed resource record; Type decides which of DomainName, HostAddress, or RData with
        /// KeyValues gets set.
        /// </summary>
        private class MDNSAnswer {
            public string Name  { get; set; }
            public ushort Type  { get; set; }
            public ushort Class  { get; set; }
            public uint TimeToLive  { get; set; }
            public string? DomainName { get; set; }
            public IPAddress? HostAddress  { get; set; }
            public byte[]? RData  { get; set; }
            public Dictionary<string,string>? KeyValues  { get; set; }
        }
        /// <summary>
        /// Adds a non-blank name to the record's list once, then raises the event with the address
        /// and the name, even if the name is blank.
        /// </summary>
        private void OnDanteDeviceFound(string ip, DanteModuleRecord deviceRecord, string danteName) {
            if(!string.IsNullOrWhiteSpace(danteName) && !deviceRecord.DeviceNames.Contains(danteName)) {
                deviceRecord.DeviceNames.Add(danteName);
            }
            this.DanteDeviceFound?.Invoke(this, new DanteDeviceFoundEventArgs(ip, danteName));    
        }

        /// <summary>
        /// Only cancels; the sockets and timer are released by the cancellation callback and by the
        /// timer's next tick.
        /// </summary>
        public void Dispose() {
            this.Stop();
        }
    }
}
