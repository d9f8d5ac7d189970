/*
 * An endpoint given by an IP string and a port. The constructor rejects a null or empty IP, but
 * stores the port without a range check.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class RtpEndpoint : Endpoint
    {
        public RtpEndpoint(string ip, int port)
        {
            if (string.IsNullOrEmpty(ip))
            {
                throw new ArgumentException("ip");
            }

            Ip = ip;
            Port = port;
        }

        [DataMember]
        public string Ip { get; private set; }

        [DataMember]
        public int Port { get; set; }
    }
}
