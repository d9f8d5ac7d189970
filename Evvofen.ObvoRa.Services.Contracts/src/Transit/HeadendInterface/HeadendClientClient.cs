/*
 * WCF client whose single call reports an announcement request's state and its current station ids
 * through the Channel proxy built from the given endpoint.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;


namespace Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface
{
    public class HeadendClientClient : ClientBase<IHeadendClient>, IHeadendClient
    {
        public HeadendClientClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        public void ReportMadeAnnouncementStatus(int announcementRequestID, AnnouncementState state, System.Collections.Generic.List<int> currentStations)
        {
            Channel.ReportMadeAnnouncementStatus(announcementRequestID, state, currentStations);
        }
    }
}
