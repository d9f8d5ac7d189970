using System;
using SnmpAgent.Library.Contracts;
using SnmpAgent.Library.Contracts.Engine;

namespace SnmpAgentLibrary.Engine
{
    /// <summary>
    /// The contract the SNMP Trap Engine must fulfill.
    /// </summary>
    public interface ISnmpTrapEngine : IDisposable
    {
        /// <summary>
        /// Sends a Trap to the Destination Ip and Port.
        /// </summary>
        /// <param name="destinationIp">Destination IP</param>
        /// <param name="destinationPort">Destination Port</param>
        EngineStatus Send(string destinationIp, int destinationPort, string community, string senderObjectId, int genericTrapType, int specificTrapType,VariableBind[] variableBinds);
    }
}
