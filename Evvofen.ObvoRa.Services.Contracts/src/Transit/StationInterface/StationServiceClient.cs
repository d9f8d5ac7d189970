/*
 * WCF client for station announcements. It can start a live announcement for a domain and a zone
 * list, start one from a list of takes, or stop one by request id. Each method passes its
 * arguments to the Channel proxy and returns the reply unchanged.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;


namespace Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface
{
    public class StationServiceClient : ClientBase<IStationService>, IStationService
    {
        public StationServiceClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public int AffectLiveAnnouncement(int domainID, bool delayIfBusy, System.Collections.Generic.List<int> zones, string visualText, AudioVisualIndicator audioVisualIndicator)
        {
            return Channel.AffectLiveAnnouncement(domainID, delayIfBusy, zones, visualText, audioVisualIndicator);
        }

        public int AffectPDRPAnnouncement(System.Collections.Generic.List<int> takes, System.Collections.Generic.List<int> zones, AudioVisualIndicator audioVisualIndicator)
        {
            return Channel.AffectPDRPAnnouncement(takes, zones, audioVisualIndicator);
        }

        public bool KillAffectedAnnouncement(int announcementRequestID)
        {
            return Channel.KillAffectedAnnouncement(announcementRequestID);
        }
    }
}
