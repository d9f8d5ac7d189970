/*
 * Carries Discover's receiving socket, completion event and transaction ID into each
 * DiscoveryCallback, and carries the replying server's address back.
 */
using System.Net;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    internal class DiscoveryAsyncState
    {
        public UdpClient Receiver { get; private set; }
        /// <summary>
        /// Written by the callback and read by Discover after the wait; null means no matching
        /// reply arrived.
        /// </summary>
        public IPAddress Server { get; set; }
        public ManualResetEvent CallbackAsyncWaitHandle { get; private set; }
        public uint RequestTransactionID { get; private set; }

        public DiscoveryAsyncState(UdpClient receiver, ManualResetEvent asyncWaitHandle, uint transactionID)
        {
            Receiver = receiver;
            CallbackAsyncWaitHandle = asyncWaitHandle;
            RequestTransactionID = transactionID;
        }
    }
}
