/*
 * Wires an AddressProvider to a BootPComponent and exposes them as one IBootPServer, so the same
 * provider answers the component's requests and also serves Mapping and Reset. Two static helpers
 * work without an instance. AdapterInformation reads the IPv4 address, mask and MAC of a network
 * adapter by id. Discover broadcasts a BootPRequest and waits for a reply carrying its transaction
 * ID to learn a server's address.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    public class BootPServer : IBootPServer
    {
        private BootPComponent BootPComponent;
        private AddressProvider AddressProvider;

        public BootPServer(IPAddress startRange, IPAddress stopRange, IPAddress serverIP, IPAddress netMask, PhysicalAddress mac): this(startRange, stopRange, serverIP, netMask, mac, null)
        {
        }/* BootPServer */

        public BootPServer(IPAddress startRange, IPAddress stopRange, IPAddress serverIP, IPAddress netMask, PhysicalAddress mac, IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> mapping)
        {
            // The provider is built first because the component takes it as its query provider. A
            // null mapping leaves the pool unseeded.
            AddressProvider = new AddressProvider(startRange, stopRange, mapping);
            BootPComponent = new BootPComponent(AddressProvider, serverIP, netMask, mac);
        }/* BootPServer */



        /// <summary>
        /// All three outputs start null and stay null when no adapter matches. If the adapter has
        /// no IPv4 address, mac is still set but ip and netmask stay null. Adapter ids are parsed
        /// as GUIDs for the comparison.
        /// </summary>
        public static void AdapterInformation(
            Guid adapter, 
            out IPAddress ip, 
            out IPAddress netmask, 
            out PhysicalAddress mac
            )
        {
            mac = null;
            netmask = null;
            ip = null;

            var nics = NetworkInterface.GetAllNetworkInterfaces();

            if (nics.Length == 0)
                return;

            var adapter_nic = nics.FirstOrDefault(I => Guid.Parse(I.Id) == adapter);

            if (adapter_nic == null)
                return;

            mac = adapter_nic.GetPhysicalAddress();

            // Only the first IPv4 unicast address is used; any other addresses on the adapter are
            // ignored.
            var address = adapter_nic.GetIPProperties().UnicastAddresses.FirstOrDefault(A => A.Address.AddressFamily == AddressFamily.InterNetwork);

            if (address == null)
                return;

            netmask = address.IPv4Mask;
            ip = address.Address;
        }/* AdapterInformation */


        #region IBootPServer Members

        public IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> Mapping
        {
            // The cast is needed because AddressProvider implements Mapping explicitly.
            get { return ((IAddressProvider)AddressProvider).Mapping; }
        }
        
        public void Start()
        {
            BootPComponent.Start();
        }/* Start */



        public void Stop()
        {
            BootPComponent.Stop();
        }/* Stop */

        public void Reset(IPAddress rangeStart, IPAddress rangeStop)
        {
            AddressProvider.Reset(rangeStart, rangeStop);
        }
        #endregion

        public static IPAddress Discover(IPAddress myIP, PhysicalAddress myMAC, int waitForMS = 5000)
        {
            // The receiver binds client port 68 and arms its receive before the request is sent,
            // so a fast reply is not missed.
            var client = new UdpClient(new IPEndPoint(IPAddress.Any, 68));

            var state = new DiscoveryAsyncState(client, new ManualResetEvent(false), 0x12345678);
            client.BeginReceive(DiscoveryCallback, state);

            var output = new BootPRequest(myIP, myMAC, state.RequestTransactionID).ToBytes();

            using (var discover = new UdpClient())
            {
                discover.Send(output, output.Length, new IPEndPoint(IPAddress.Broadcast, 67));
            }

            // Returns either when the callback sets the event or after waitForMS. On timeout
            // Server is still null, and that null is what Discover returns.
            state.CallbackAsyncWaitHandle.WaitOne(waitForMS);

            // Closing the receiver ends the pending receive with ObjectDisposedException, which
            // the callback catches.
            client.Close();

            state.CallbackAsyncWaitHandle.Dispose();

            return state.Server;
        }/* Discover */

        /// <summary>
        /// Arms the next receive before checking the datagram. Non-replies and replies with another
        /// transaction ID are skipped, and listening continues until a match sets the event.
        /// </summary>
        private static void DiscoveryCallback(IAsyncResult result)
        {
            try
            {
                var state = result.AsyncState as DiscoveryAsyncState;

                IPEndPoint sourceEP = null;
                byte[] data = state.Receiver.EndReceive(result, ref sourceEP);
                state.Receiver.BeginReceive(DiscoveryCallback, result.AsyncState);

                // IsResponse checks for op code 2. At least 8 bytes are needed to read the
                // transaction ID at offsets 4–7.
                if (!data.IsResponse() || data.Length < 8)
                    return;

                uint tid = data.TransactionID();
                if (state.RequestTransactionID == tid)
                {
                    state.Server = sourceEP.Address;
                    state.CallbackAsyncWaitHandle.Set();
                }
            }
            catch (ObjectDisposedException odex) 
            {
                Debug.WriteLine(odex);
                // We blew away the client
            }
        }
    }
}
