/*
 * WCF client whose one call reports an announcement request's status and the zone ids it currently
 * covers. The call is forwarded through the Channel proxy built from the given endpoint.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;


namespace Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface
{
    public class StationClientClient : ClientBase<IStationClient>, IStationClient
    {
        public StationClientClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public void ReportAffectAnnouncementStatus(int announcementRequestID, AnnouncementState anncStatus, System.Collections.Generic.List<int> currentZones)
        {
            Channel.ReportAffectAnnouncementStatus(announcementRequestID, anncStatus, currentZones);
        }
    }
}
