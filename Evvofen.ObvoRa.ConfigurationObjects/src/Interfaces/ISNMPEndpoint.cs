/*
 * Declares an SNMP endpoint with a typed IP address, a sortable string form of that address, a
 * nullable port and a community string.
 */
using System.Net;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface ISNMPEndpoint : Evvofen.GUI.Interfaces.IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.SnmpEndpoint>
    {
        IPAddress IP { get; set; }
        string SortableIPAddress { get; }
        int? Port { get; set; }
        string Community { get; set; }
    }
}
