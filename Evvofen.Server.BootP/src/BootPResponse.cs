using System;
using System.Net;

namespace Evvofen.Server.BootP
{
    internal class BootPResponse
    {
        private byte[] Response;

        public BootPResponse(byte[] request, IPAddress serverIP, IPAddress netmask, IPAddress clientIP)
        {
            if (request == null || request.Length < 300)
                throw new ArgumentException("request");

            if (serverIP == null || netmask == null || clientIP == null)
                throw new ArgumentNullException("ips");

            // Due to how we're passing data to the network layer (so it can do the work that we don't know how to do with all that packet garbage)
            // we allocate more data than we need as there is more data than it tells about in the BooTP header e.g. the 64 unused bytes in the server name.. 
            Response = new byte[request.Length];
            Array.Copy(request, Response, Response.Length);

            Response[0] = 2; // server response

            // Offset 16 takes the allotted client address and 20 the server address.
            Array.Copy(clientIP.GetAddressBytes(), 0, Response, 16, 4);
            Array.Copy(serverIP.GetAddressBytes(), 0, Response, 20, 4);

            // option space will also been sent out, let's give it subnet mask
            Response[240] = 1; // subnet mask option code
            Response[241] = 4; // length of the bytes
            Array.Copy(netmask.GetAddressBytes(), 0, Response, 242, 4);
            Response[246] = 255; // end
        }

        public byte[] ToBytes()
        {
            return Response;
        }/* ToBytes */

    }
}
