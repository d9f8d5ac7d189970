/*
 * A fault report keyed by device, type and number, which adds a device type string to the base
 * fields. Each shorter constructor fills its missing trailing arguments with null and chains to
 * the six-argument one, which passes the shared values to the base.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    [DataContract(Namespace = "http://vendor.example/SystemSupervision/")]
    public class FaultIncident : FaultBase
    {
        public FaultIncident(uint deviceId, ushort faultType, ushort faultNumber)
            : this(deviceId, faultType, faultNumber, null, null, null)
        {
        }

        public FaultIncident(uint deviceId, ushort faultType, ushort faultNumber, short? optional)
            : this(deviceId, faultType, faultNumber, optional, null, null)
        { }

        public FaultIncident(uint deviceId, ushort faultType, ushort faultNumber, short? optional, string deviceType)
            : this(deviceId, faultType, faultNumber, optional, deviceType, null)
        { }

        public FaultIncident(uint deviceId, ushort faultType, ushort faultNumber, short? optional, string deviceType, string description)
            : base(deviceId, faultType, faultNumber, optional, description)
        {
            // DeviceType is the only field set here; the rest come from the base.
            DeviceType = deviceType;
        }

        [DataMember]
        public string DeviceType { get; set; }
    }
}
