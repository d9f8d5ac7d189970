/*
 * Client proxy for the announcement service. Each method passes its arguments unchanged through
 * the WCF channel that ClientBase builds from the endpoint, then returns the remote result. It
 * keeps no local state and does no checks, so communication and fault exceptions from the channel
 * reach the caller as they are.
 */
using System.Collections.ObjectModel;

using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    // Implementation of a concrete client class 
    public class AnnouncementClient : ClientBase<IAnnouncementService>, IAnnouncementService
    {
        /// <summary>
        /// ClientBase takes its binding, address and contract from this endpoint, so the endpoint's
        /// contract must be IAnnouncementService. The channel is created on first use of Channel,
        /// not here.
        /// </summary>
        public AnnouncementClient(ServiceEndpoint endpoint)
            : base(endpoint)
        {
        }

        #region IAnnouncementService Members

        public AnnouncementStatus GetAnnouncementStatus(int anncId)
        {
            return (this.Channel.GetAnnouncementStatus(anncId));
        }

        public Collection<AnnouncementStatus> GetEventAnnouncementStatuses(int eventId)
        {
            return (this.Channel.GetEventAnnouncementStatuses(eventId));
        }

        public AnnouncementStatus Start(SimpleAnnouncementRequest request)
        {
            return Channel.Start(request);
        }

        public SimpleResponse Stop(int requestId)
        {
            return Channel.Stop(requestId);
        }

        public SimpleResponse StopAll()
        {
            return Channel.StopAll();
        }

        public SimpleResponse CancelAndStop(int announcementId)
        {
            return Channel.CancelAndStop(announcementId);
        }

        #endregion

     }
}
