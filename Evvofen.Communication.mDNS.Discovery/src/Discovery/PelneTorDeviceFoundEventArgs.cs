/*
 * Carries the fields MdnsDiscoveryServer takes from a device's mDNS text record, together with the
 * endpoint the response came from.
 */
using System;
using System.Net;

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    public class PelneTorDeviceFoundEventArgs : EventArgs {
        /// <summary>
        /// Every argument except endpoint may be null when the record lacks the matching key; the
        /// two arrays come from comma-separated values.
        /// </summary>
        public PelneTorDeviceFoundEventArgs(IPEndPoint endpoint, string type, string model, string[] ipAddresses,
            string[] macAddresses, string name, string location, string firmwareVersion, string softwareVersion,
            string serialNumber) {
            this.Endpoint = endpoint;
            this.Type = type;
            this.Model = model;
            this.IpAddresses = ipAddresses;
            this.MacAddresses = macAddresses;
            this.Name = name;
            this.Location = location;
            this.FirmwareVersion = firmwareVersion;
            this.SoftwareVersion = softwareVersion;
            this.SerialNumber = serialNumber;
        }

        public IPEndPoint Endpoint { get; }
        public string[] IpAddresses { get; }
        /// <summary>
        /// Unlike the other properties, MacAddresses can be replaced after construction.
        /// </summary>
        public string[] MacAddresses { get; set; }
        public string Type { get; }
        public string Model { get; }
        public string Name { get; }
        public string Location { get; }
        public string SoftwareVersion { get; }
        public string FirmwareVersion { get; }
        public string SerialNumber { get; }
    }
}
