/*
 * Declares the container for a system's fault descriptions: a list of fault devices, SNMP
 * endpoints, and five settable lists of descriptions sorted by how general they are, plus a
 * combined read-only sequence.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces
{
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.Model;

    public interface IFaultDescriptionManager : IModelParser<FaultDescriptionManager>
    {
        IVacs ParentSystem { get; }

        /// <summary>
        /// Getter only, so the list reference cannot be replaced here.
        /// </summary>
        IList<IDevice> FaultDeviceList { get; }

        /// <summary>
        /// Read-only, while each of the five lists below has a setter.
        /// </summary>
        IEnumerable<IFaultDescription> FaultDescriptions { get; }

        IList<ISNMPEndpoint> SNMPEndpoints { get; set; }

        IList<IFaultDescription> GenericDescriptions { get; set; }

        IList<IFaultDescription> SpecificDescriptions { get; set; }

        IList<IFaultDescription> DeviceTypeSpecificDescriptions { get; set; }

        /// <summary>
        /// DeviceTypeSpecific and DeviceSpecific are kept in separate lists.
        /// </summary>
        IList<IFaultDescription> DeviceSpecificDescriptions { get; set; }

        IList<IFaultDescription> FaultExceptions { get; set; }
    }
}
