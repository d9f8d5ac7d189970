/*
 * Flattened, serializable view of a model Device for clients. FromDevice copies scalar fields and
 * gathers addresses and Dante modules from the device and its subunits. KnownType registers
 * DanteModule so the serializer can handle the DanteModules list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Device = Evvofen.ObvoRa.Model.Devices.Device;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    [KnownType(typeof(DanteModule))]
    public partial class DiscoveredDevice
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public bool IsOnline { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string DeviceName { get; set; }
        [DataMember]
        public Types.DeviceTypes Type { get; set; }
        [DataMember]
        public List<string> Macs { get; set; }
        [DataMember]
        public List<string> IpAddresses { get; set; }
        [DataMember]
        public List<DanteModule> DanteModules { get; set; }
        [DataMember]
        public int? GroupNumber { get; set; }
        [DataMember]
        public string Location { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public int? MicNumber { get; set; }
        [DataMember]
        public int? FrameNumber { get; set; }
        [DataMember]
        public string Model { get; set; }
        [DataMember]
        public bool? IsHorizontal { get; set; }
        [DataMember]
        public Types.ALXType? ALXType { get; set; }

        /// <summary>
        /// isOnline defaults to true and is copied unchanged into IsOnline; the Device itself is
        /// not consulted for it.
        /// </summary>
        internal static DiscoveredDevice FromDevice(Device d, bool isOnline = true)
        {
            // A null Type becomes enum value 0. Macs and IpAddresses each start with the device's
            // own address, which is null when Network is null, followed by one entry per subunit
            // in SubUnits order, so index i in both lists refers to the same unit; a device with
            // two subunits yields three entries in each. DanteModules keeps only subunits whose
            // SubUnitType equals "dante", and it is null, not empty, when SubUnits is null;
            // Receivers and Transmitters are likewise null when their sources are. SystemNumber
            // goes into GroupNumber, and MicNumber takes the first of MicNumbers, or null when
            // MicNumbers is null.
            return new DiscoveredDevice
            {
                ID = d.ID,
                Description = d.Description,
                Type = d.Type ?? 0,
                Macs = (new List<string> { d.Network?.MacAddress }).Concat(d.SubUnits?.Select(s => s.Network.MacAddress) ?? new List<string>()).ToList(),
                IpAddresses = (new List<string> { d.Network?.IpAddress }).Concat(d.SubUnits?.Select(s => s.Network.IpAddress) ?? new List<string>()).ToList(),
                DanteModules = d.SubUnits?.Where(s => s.SubUnitType == "dante").Select(s => new DanteModule
                {
                    Name = s.Network.Name,
                    Receivers = s.Receivers?.Select(r => r.Name).ToList(),
                    Transmitters = s.Transmitters?.Select(r => r.Name).ToList()
                }).ToList(),
                GroupNumber = d.SystemNumber,
                Location = d.Location,
                Version = d.Version,
                MicNumber = d.MicNumbers?.FirstOrDefault(),
                FrameNumber = d.FrameNumber,
                Model = d.Model,
                IsOnline = isOnline,
                IsHorizontal = d.IsHorizontal,
                DeviceName = d.DeviceName,
                ALXType = d.ALXType
            };
        }
    }
}
