/*
 * Serves BootP replies on UDP port 67 of the server address. Start binds the listener and arms an
 * asynchronous receive, and each callback arms the next receive before handling the datagram, so
 * the loop runs until Stop closes the socket. For each valid request the shared
 * IAddressQueryProvider picks the client's address and BootPResponse turns the request bytes into
 * a reply. A short-lived UdpClient then sends that reply to client port 68.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    public class BootPComponent
    {
        private UdpClient Listener;

        private IAddressQueryProvider QueryProvider;

        private IPAddress IPAddress;
        private IPAddress NetMask;
        private PhysicalAddress MAC;
        


        public BootPComponent(IAddressQueryProvider queryProvider, IPAddress serverIP, IPAddress netMask, PhysicalAddress mac)
        {
            if (queryProvider == null)
                throw new ArgumentNullException("queryProvider");
            if (serverIP == null || netMask == null || mac == null)
                throw new ArgumentNullException("IPs or MAC");

            QueryProvider = queryProvider;

            IPAddress = serverIP;
            NetMask = netMask;
            MAC = mac;
        }

        public void Start()
        {
            Listener = new UdpClient(new IPEndPoint(IPAddress, 67));
            Listener.BeginReceive(ReceiverCallback, null);
        }/* Start */

        /// <summary>
        /// Closing the listener makes the pending EndReceive throw ObjectDisposedException, which
        /// ends the receive loop. Calling Stop before Start does nothing.
        /// </summary>
        public void Stop()
        {
            if (Listener != null)
                Listener.Close();
        }/* Stop */

        private void ReceiverCallback(IAsyncResult result)
        {
            IPEndPoint sourceEP = null;
            Byte[] data = null;
            StringBuilder message;
            try
            {
                data = Listener.EndReceive(result, ref sourceEP);
            }
            catch (ObjectDisposedException oex)
            {
                Debug.WriteLine(oex);
                return; // Looks like BootPComponent.Stop was called
            }
            // The next receive is armed before this datagram is processed, so a slow lookup or
            // send does not leave the port unread.
            Listener.BeginReceive(ReceiverCallback, null);
            
            message = new StringBuilder();
            message.AppendLine(string.Format("Data from {0}:{1}", sourceEP.Address, sourceEP.Port));
            message.AppendLine(Encoding.ASCII.GetString(data));
            message.AppendLine();

            Debug.WriteLine(message);

            // Only datagrams that pass IsBootP get a reply; anything else is logged above and
            // ignored.
            if (data.IsBootP())
            {
                var client_mac = data.ClientMACAddress();
                var client_cip = data.ClientIPAddress();

                // Request returns the client's existing binding or a newly allotted one, so a
                // repeated request from one MAC receives the same address.
                var client_ip = QueryProvider.Request(client_mac);
                // Full!
                if (client_ip == null)
                    return;

                // Allotted!
                var broadcast = new IPEndPoint(IPAddress.Broadcast, 68);
                // Client already knows where to direct mail to
                if (client_cip.Equals(client_ip))
                    broadcast = new IPEndPoint(client_cip, 68);
                
                // The reply starts as a copy of the request bytes, so the transaction ID and
                // client hardware address carry over unchanged.
                var output = new BootPResponse(data, IPAddress, NetMask, client_ip).ToBytes();

                // send out BootP data on BootP client port but coming from our server port
                using (var sender = new UdpClient(new IPEndPoint(IPAddress, 0)))
                {
                    sender.Send(output, output.Length, broadcast);
                }
            }
        }


    }
}
