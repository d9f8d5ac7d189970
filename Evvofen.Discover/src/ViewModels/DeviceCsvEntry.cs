/*
 * Holds one device's descriptive fields as plain strings. It can be filled all at once through the
 * full constructor, or property by property after the parameterless one.
 */
using System;

namespace Evvofen.Discover.ViewModels
{
    public class DeviceCsvEntry
    {
        /// <summary>
        /// Arguments are positional and all strings, so passing two of them in the wrong order
        /// still compiles and silently lands in the wrong properties.
        /// </summary>
        public DeviceCsvEntry(string type, string ip, string netmask, string macAddress, string version, string description, string location, string hostname, string uptime, string kernelVersion, string groupNumber, string micNumber, string model)
        {
            Type = type;
            IP = ip;
            Netmask = netmask;
            MacAddress = macAddress;
            Version = version;
            Description = description;
            Location = location;
            Hostname = hostname;
            Uptime = uptime;
            KernelVersion = kernelVersion;
            GroupNumber = groupNumber;
            MicNumber = micNumber;
            Model = model;
        }

        /// <summary>
        /// Leaves every property null until it is set, which allows object-initializer or
        /// property-by-property population.
        /// </summary>
        public DeviceCsvEntry()
        {
        }

        public string Type { get; set; }
        public string IP { get; set; }
        public string Netmask { get; set; }
        public string MacAddress { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Hostname { get; set; }
        public string Uptime { get; set; }
        public string KernelVersion { get; set; }
        public string GroupNumber { get; set; }
        public string MicNumber { get; set; }
        public string Model { get; set; }
    }
}
