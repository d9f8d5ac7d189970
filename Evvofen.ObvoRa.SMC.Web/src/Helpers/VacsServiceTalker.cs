/*
 * Forwards every controller and announcement call to a remote controller service at the endpoint
 * given to the constructor. Each call creates a new client through ClientFactory and opens an
 * OperationContextScope over its channel. It makes one remote call, then disposes both the scope
 * and the client. All instances share one static lock, so only one remote call from this class
 * runs at a time in the process, and a slow endpoint holds up every other caller. Exceptions from
 * the client reach the caller unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Helpers;

namespace Evvofen.ObvoRa.SMC.Web.Helpers
{
    public class VacsServiceTalker : IControllerService, IAnnouncementService
    {
        /// <summary>
        /// Kept as given and passed to ClientFactory on each call.
        /// </summary>
        private readonly string vacsEndpoint;
        /// <summary>
        /// This lock is static rather than per instance, so calls to different endpoints also wait
        /// for each other.
        /// </summary>
        private static readonly Object SyncLock = new object();
        public VacsServiceTalker(string vacsEndpoint)
        {
            this.vacsEndpoint = vacsEndpoint;
        }

        public string Echo(string message)
        {
            lock (SyncLock)
            {
                // The scope makes this client's channel the current OperationContext until it is
                // disposed, so any context set during the call applies to this call alone.
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.Echo(message);
            }
        }

        public void InitializeClient(string clientIp, ClientTypes clientType)
        {
            lock (SyncLock)
            {
                // The call returns nothing, so only an exception shows a failure.
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    client.InitializeClient(clientIp, clientType);
            }
        }

        public void NotifyAnnouncement(AnnouncementStatus announcementStatus)
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    client.NotifyAnnouncement(announcementStatus);
            }
        }

        /// <summary>
        /// The status returned is the remote service's reply. Nothing is cached here, so later
        /// status reads go back to the service.
        /// </summary>
        public AnnouncementStatus Start(SimpleAnnouncementRequest request)
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.Start(request);
            }
        }

        public AnnouncementStatus GetAnnouncementStatus(int anncId)
        {
            lock (SyncLock)
            {
                // Each status query opens a fresh connection. Polling this method in a loop
                // therefore creates one client per poll and contends for the shared lock.
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.GetAnnouncementStatus(anncId);
            }
        }

        public Collection<AnnouncementStatus> GetEventAnnouncementStatuses(int eventId)
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.GetEventAnnouncementStatuses(eventId);
            }
        }

        public SimpleResponse Stop(int announcementId)
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.Stop(announcementId);
            }
        }

        /// <summary>
        /// Stops all announcements through a single remote call. It goes through the same lock as
        /// the other calls.
        /// </summary>
        public SimpleResponse StopAll()
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.StopAll();
            }
        }

        /// <summary>
        /// Whatever cancelling involves beyond stopping happens on the remote side. This method
        /// only forwards the id and returns the reply.
        /// </summary>
        public SimpleResponse CancelAndStop(int announcementId)
        {
            lock (SyncLock)
            {
                using (var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(vacsEndpoint))
                using (new OperationContextScope(client.InnerChannel))
                    return client.CancelAndStop(announcementId);
            }
        }
    }
}
