/*
 * One WCF client that implements four service interfaces, covering echo, data reload, fault report
 * and clear, fault listing and counting, relay states and fault interpretation. Every method
 * forwards to the Channel proxy, which is typed as ISystemSupervisionService, so that contract
 * must declare each operation the other interfaces require.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;


namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    public class SystemSupervisionClient : ClientBase<ISystemSupervisionService>, ISystemSupervisionService, IFaultLoggerService, IRelayMonitorService, IFaultInterpreterService
    {
        public SystemSupervisionClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        public void ReloadData(DataTypes dataType)
        {
            Channel.ReloadData(dataType);
        }

        public void ReportFault(FaultIncident incident)
        {
            Channel.ReportFault(incident);
        }

        public void ClearFault(FaultIncident incident)
        {
            Channel.ClearFault(incident);
        }

        /// <summary>
        /// Virtual, so a subclass can override the fault listing and count, for example to supply
        /// values without a remote call.
        /// </summary>
        public virtual System.Collections.Generic.List<Fault> CurrentFaults()
        {
            return Channel.CurrentFaults();
        }

        public virtual uint FaultCount()
        {
            return Channel.FaultCount();
        }

        public List<RelayDevice> RelayStates()
        {
            return Channel.RelayStates();
        }

        public string Interpret(uint deviceId, string deviceType, ushort faultType, ushort faultNumber)
        {
            return Channel.Interpret(deviceId, deviceType, faultType, faultNumber);
        }
    }
}
