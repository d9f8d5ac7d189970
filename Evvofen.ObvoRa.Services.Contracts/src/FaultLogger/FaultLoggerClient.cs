/*
 * Forwards fault reports, clears and queries to the fault logger service over a WCF channel built
 * from the given endpoint; each method passes its argument straight to the channel and returns the
 * service's result unchanged.
 */
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Evvofen.ObvoRa.Services.Contracts.FaultLogger
{
  public class FaultLoggerClient : ClientBase<IFaultLoggerService>, IFaultLoggerService
  {
    public FaultLoggerClient(System.ServiceModel.Description.ServiceEndpoint endpoint)
      : base(endpoint) { }

    public void ReportFault(FaultIncident incident)
    {
      Channel.ReportFault(incident);
    }

    public void ClearFault(FaultIncident incident)
    {
      Channel.ClearFault(incident);
    }

    public List<Fault> CurrentFaults()
    {
      return Channel.CurrentFaults();
    }

    public uint FaultCount()
    {
      return Channel.FaultCount();
    }
  }
}
