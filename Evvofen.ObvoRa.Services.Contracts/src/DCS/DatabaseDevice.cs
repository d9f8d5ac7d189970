using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.DCS
{
    /// <summary>
    /// A device record of the DCS database, as IDCSService.NewDevice/SelectExistingDevice return it
    /// and AddDevice/UpdateDevice/UpdateControllers take it.
    /// </summary>
    [DataContract]
    public class DatabaseDevice
    {
        [DataMember]
        public string DeviceNumber { get; set; }

        [DataMember]
        public string ControllerIP { get; set; }

        [DataMember]
        public string ControllerDescription { get; set; }
    }
}
