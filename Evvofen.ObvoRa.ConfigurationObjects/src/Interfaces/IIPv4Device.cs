/*
 * Declares a device that exposes its IP addresses both as strings and as typed IPAddress values.
 */
using System.Collections.Generic;
using System.Net;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IIPv4Device : Evvofen.GUI.Interfaces.IEvvofenViewModelBase
    {
        IEnumerable<string> AllIpAddresses { get; }
        IEnumerable<IPAddress> AllTypedIpAddresses { get; }
    }
}
