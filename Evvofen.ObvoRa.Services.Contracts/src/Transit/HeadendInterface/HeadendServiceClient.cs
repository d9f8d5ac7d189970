/*
 * WCF client for browsing transit data and running announcements. It can list domains, list a
 * domain's stations, list a station's zones within a domain, start live or take-based
 * announcements, and end one by request id. Each method forwards its arguments unchanged to the
 * Channel proxy and returns the service's reply.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface
{
    public class HeadendServiceClient : ClientBase<IHeadendService>, IHeadendService
    {
        public HeadendServiceClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        /// <summary>
        /// Each call returns new objects built by deserializing the reply.
        /// </summary>
        public System.Collections.Generic.List<Evvofen.ObvoRa.Services.Contracts.Transit.Data.Domain> GetDomains()
        {
            return Channel.GetDomains();
        }

        public System.Collections.Generic.List<Evvofen.ObvoRa.Services.Contracts.Transit.Data.Station> GetStations(int domainID)
        {
            return Channel.GetStations(domainID);
        }

        /// <summary>
        /// Zones are looked up by both the domain id and the station id.
        /// </summary>
        public System.Collections.Generic.List<Evvofen.ObvoRa.Services.Contracts.Transit.Data.Zone> GetZones(int domainID, int stationID)
        {
            return Channel.GetZones(domainID, stationID);
        }

        public int MakeLiveAnnouncement(int localDomain, System.Collections.Generic.List<int> remoteDomains, bool delayIfBusy, System.Collections.Generic.List<int> stationIDs, System.Collections.Generic.List<int> zoneIDs, string visualText, AudioVisualIndicator audioVisualIndicator)
        {
            return Channel.MakeLiveAnnouncement(localDomain, remoteDomains, delayIfBusy, stationIDs, zoneIDs, visualText, audioVisualIndicator);
        }

        public int MakePDRPAnnouncement(System.Collections.Generic.List<int> takes, System.Collections.Generic.List<int> stationIDs, System.Collections.Generic.List<int> zoneIDs, AudioVisualIndicator audioVisualIndicator)
        {
            return Channel.MakePDRPAnnouncement(takes, stationIDs, zoneIDs, audioVisualIndicator);
        }

        /// <summary>
        /// Returns the service's bool as received; what false means is decided remotely.
        /// </summary>
        public bool EndMadeAnnouncement(int announcementRequestID)
        {
            return Channel.EndMadeAnnouncement(announcementRequestID);
        }
    }
}
