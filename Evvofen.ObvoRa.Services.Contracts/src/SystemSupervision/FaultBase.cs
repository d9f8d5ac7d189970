/*
 * Shared fields of the fault contracts: device id, fault type, fault number, an optional short
 * value and a description. The two shorter constructors chain to the five-argument one, passing
 * null for the values they omit, so every constructor path sets all five fields.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    [DataContract(Namespace = "http://vendor.example/SystemSupervision/")]
    public abstract class FaultBase
    {
        protected FaultBase(uint deviceId, ushort faultType, ushort faultNumber)
          : this(deviceId, faultType, faultNumber, null, null)
        {
        }

        protected FaultBase(uint deviceId, ushort faultType, ushort faultNumber, short? optional)
          : this(deviceId, faultType, faultNumber, optional, null)
        {
        }

        protected FaultBase(uint deviceId, ushort faultType, ushort faultNumber, short? optional, string description)
        {
            DeviceId = deviceId;
            FaultType = faultType;
            FaultNumber = faultNumber;
            Optional = optional;
            Description = description;
        }

        [DataMember]
        public uint DeviceId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public ushort FaultType { get; set; }

        [DataMember]
        public ushort FaultNumber { get; set; }

        [DataMember]
        public short? Optional { get; set; }
    }
}
