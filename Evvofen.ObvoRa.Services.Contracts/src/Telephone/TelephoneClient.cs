/*
 * Acts as the client for the telephone service on top of EvvofenClientBase, whose Channel every
 * forwarding method here uses. Announcement notifications, intercom and monitor sessions, and live
 * or delayed dial-outs pass their arguments to the service unchanged and return its response, so
 * errors from the channel surface to the caller. StopIntercom and GetIntercomStatus address a
 * session by an int request id rather than by the status object.
 */
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;
using System;
using System.Collections.Generic;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    public class TelephoneClient : EvvofenClientBase<ITelephoneService, TelephoneConfigData>, ITelephoneService, IExternalService<TelephoneConfigData>, IFaultLoggerService
    {
        public TelephoneClient(ServiceEndpoint endpoint) : base(endpoint)
        {
        }

        public void ReportFault(FaultIncident incident)
        {
            throw new NotImplementedException();
        }

        public void ClearFault(FaultIncident incident)
        {
            throw new NotImplementedException();
        }

        public List<Fault> CurrentFaults()
        {
            throw new NotImplementedException();
        }

        public uint FaultCount()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Passes the status object to the service; no result comes back to the caller.
        /// </summary>
        public void NotifyAnnouncement(AnnouncementStatus status)
        {
            this.Channel.NotifyAnnouncement(status);
        }

        /// <summary>
        /// Phone numbers, zone, caller id, announcement class, chime, tone and tone interval all go
        /// to the service as given; StartMonitor takes the identical parameter list.
        /// </summary>
        public IntercomStatus StartIntercom(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds)
        {
            return this.Channel.StartIntercom(phoneNumbers, zoneId, callerId, announcementClass, chime, tone, toneIntervalSeconds);
        }

        public IntercomStatus StartMonitor(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds)
        {
            return this.Channel.StartMonitor(phoneNumbers, zoneId, callerId, announcementClass, chime, tone, toneIntervalSeconds);
        }

        /// <summary>
        /// Returns a SimpleResponse rather than an IntercomStatus, so only a code and message come
        /// back.
        /// </summary>
        public SimpleResponse StopIntercom(int requestId)
        {
            return this.Channel.StopIntercom(requestId);
        }

        public IntercomStatus GetIntercomStatus(int requestId)
        {
            return this.Channel.GetIntercomStatus(requestId);
        }

        /// <summary>
        /// Dial-out calls take zone group ids and zone ids as separate arrays, and
        /// StartDialOutDelayed has the same signature.
        /// </summary>
        public IntercomStatus StartDialOutLive(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId)
        {
            return this.Channel.StartDialOutLive(phoneNumbers, zoneGroupIds, zoneIds, callerId, announcementClassId);
        }

        public IntercomStatus StartDialOutDelayed(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId)
        {
            return this.Channel.StartDialOutDelayed(phoneNumbers, zoneGroupIds, zoneIds, callerId, announcementClassId);
        }
    }
}
