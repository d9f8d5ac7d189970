/*
 * Describes a relay device by id, type, description and its relay zones. The constructor rejects a
 * null zone sequence and copies the zones into a new list, so the caller's collection can change
 * later without affecting this device.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    [DataContract(Namespace = "http://vendor.example/SystemSupervision/")]
    public class RelayDevice
    {
        public RelayDevice(uint deviceId, RelayDeviceTypes deviceType, string description, IEnumerable<RelayZone> relayZones)
        {
            // An empty sequence is accepted and gives an empty list.
            if (relayZones == null)
            {
                throw new ArgumentNullException("relayZones");
            }

            DeviceId = deviceId;
            DeviceType = deviceType;
            Description = description;
            RelayZones = new List<RelayZone>(relayZones);
        }

        [DataMember]
        public uint DeviceId { get; set; }

        [DataMember]
        public RelayDeviceTypes DeviceType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<RelayZone> RelayZones { get; set; }
    }
}
