using System.Collections.Generic;
using System.ServiceModel;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;

namespace Evvofen.ObvoRa.Services.Contracts.FaultLogger
{
    /// <summary>
    /// Fault logger: report and clear fault incidents, read the current faults (written from
    /// FaultLoggerClient).
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/SystemSupervision/")]
    public interface IFaultLoggerService
    {
        [OperationContract]
        void ReportFault(FaultIncident incident);

        [OperationContract]
        void ClearFault(FaultIncident incident);

        [OperationContract]
        List<Fault> CurrentFaults();

        [OperationContract]
        uint FaultCount();
    }
}
