using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;

namespace Evvofen.ObvoRa.Services.Contracts.SystemSupervision
{
    /// <summary>
    /// Relay states of the supervised relay devices (written from SystemSupervisionClient).
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/SystemSupervision/")]
    public interface IRelayMonitorService
    {
        [OperationContract]
        List<RelayDevice> RelayStates();
    }

    /// <summary>
    /// Turns a device fault code into its description (written from SystemSupervisionClient).
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/SystemSupervision/")]
    public interface IFaultInterpreterService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        string Interpret(uint deviceId, string deviceType, ushort faultType, ushort faultNumber);
    }

    /// <summary>
    /// System supervision service: one channel that carries the fault logger, relay monitor and
    /// fault interpreter operations (written from SystemSupervisionClient).
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/SystemSupervision/")]
    public interface ISystemSupervisionService : IFaultLoggerService, IRelayMonitorService, IFaultInterpreterService
    {
        [OperationContract]
        string Echo(string message);

        [OperationContract]
        void ReloadData(DataTypes dataType);
    }
}
