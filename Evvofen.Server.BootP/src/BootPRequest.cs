/*
 * Builds a 300-byte BootP request that BootPServer.Discover broadcasts to find a server. Each
 * field is written at its fixed header offset into a zeroed buffer.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    internal class BootPRequest
    {
        private byte[] Request;

        public BootPRequest(IPAddress currentIP, PhysicalAddress mac, uint transactionID)
        {
            if (currentIP == null)
                throw new ArgumentNullException("currentIP");
            if (mac == null)
                throw new ArgumentNullException("mac");

            // 300 bytes is the minimum length IsBootP accepts; every field not written here stays
            // zero.
            Request = new byte[300];
            Request[0] = 1; // Bootrequest
            Request[1] = 1; // Ethernet
            // 2 - mac length, set below
            Request[236] = 99;
            Request[237] = 130;
            Request[238] = 83;
            Request[239] = 99;

            // transaction id
            var tid = BitConverter.GetBytes(transactionID);
            // BitConverter yields host byte order, and reversing gives network order on
            // little-endian hosts: 0x12345678 lands as 12 34 56 78 at offsets 4–7.
            Array.Reverse(tid);
            Array.Copy(tid, 0, Request, 4, tid.Length);

            // current known client ip
            var ip = currentIP.GetAddressBytes();
            // An IPv4 address fills offsets 12–15.
            Array.Copy(ip, 0, Request, 12, ip.Length);

            // mac address and length is last for some reason
            var macAddress = mac.GetAddressBytes();
            // Byte 2 is the hardware address length, which ClientMACAddress later reads to know
            // how many bytes from offset 28 form the MAC.
            Request[2] = (byte)macAddress.Length;
            Array.Copy(macAddress, 0, Request, 28, macAddress.Length);
        }

        public byte[] ToBytes()
        {
            return Request;
        }
        
    }
}
