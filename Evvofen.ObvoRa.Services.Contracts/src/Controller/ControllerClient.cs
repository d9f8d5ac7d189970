/*
 * Client proxy for the controller service. It sits on an IControllerService channel but also
 * implements IAnnouncementService, so it can be used wherever an announcement client is expected.
 * The announcement calls go over that same controller channel, so the endpoint's contract has to
 * carry them. Every method forwards its arguments to the channel and returns the result unchanged.
 */
using System.Collections.ObjectModel;

using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    // Implementation of a concrete client class 
    public class ControllerClient : ClientBase<IControllerService>, IControllerService, IAnnouncementService
    {
        public ControllerClient(ServiceEndpoint endpoint)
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

        #endregion

        public string Echo(string message)
        {
            return Channel.Echo(message);
        }

        /// <summary>
        /// Registers this client's address and kind with the service. Nothing is returned, so a
        /// failure shows up only as an exception from the channel.
        /// </summary>
        public void InitializeClient(string clientIp, ClientTypes clientType)
        {
            Channel.InitializeClient(clientIp, clientType);
        }

        /// <summary>
        /// Pushes a status object to the service; no reply value comes back.
        /// </summary>
        public void NotifyAnnouncement(AnnouncementStatus announcementStatus)
        {
            Channel.NotifyAnnouncement(announcementStatus);
        }

        public AnnouncementStatus Start(SimpleAnnouncementRequest request)
        {
            return Channel.Start(request);
        }

        public SimpleResponse Stop(int announcementId)
        {
            return Channel.Stop(announcementId);
        }

        public SimpleResponse StopAll()
        {
            return Channel.StopAll();
        }

        public SimpleResponse CancelAndStop(int announcementId)
        {
            return Channel.CancelAndStop(announcementId);
        }
    }
}
