// Stand-ins for the services that run elsewhere (vACS controller, LIR-1200, TEL-1100): each keeps
// what it is sent and answers from it, so a test can call it over loopback through the real clients.
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Contracts.Lir;
using Evvofen.ObvoRa.Services.Contracts.Telephone;

namespace Evvofen.ObvoRa.Services.Helpers.Tests
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LirStandIn : ILirService
    {
        public LirConfigData Config = new LirConfigData { FaultCollectorIp = "127.0.0.1:8088", DeviceId = 7 };

        public string Echo(string message) { return message; }

        public SimpleResponse UpdateConfig(LirConfigData data) { Config = data; return new SimpleResponse(); }

        public LirConfigData GetConfig() { return Config; }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ControllerStandIn : IControllerService
    {
        public SimpleAnnouncementRequest LastRequest;

        public string Echo(string message) { return message; }

        public void InitializeClient(string clientIp, ClientTypes clientType) { }

        public void NotifyAnnouncement(AnnouncementStatus announcementStatus) { }

        public AnnouncementStatus GetAnnouncementStatus(int anncId) { return new AnnouncementStatus(anncId, new SimpleResponse()); }

        public Collection<AnnouncementStatus> GetEventAnnouncementStatuses(int eventId) { return new Collection<AnnouncementStatus>(); }

        public AnnouncementStatus Start(SimpleAnnouncementRequest request)
        {
            LastRequest = request;
            return new AnnouncementStatus(41, StatusCodes.NoError, null, AnnouncementTypes.Event);
        }

        public SimpleResponse Stop(int announcementId) { return new SimpleResponse(); }

        public SimpleResponse StopAll() { return new SimpleResponse(); }

        public SimpleResponse CancelAndStop(int announcementId) { return new SimpleResponse(); }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TelephoneStandIn : ITelephoneService
    {
        public TelephoneConfigData Config = new TelephoneConfigData { Description = "tel" };
        public string[] LastNumbers;
        public int LastZone;

        public string Echo(string message) { return message; }

        public void Reset() { }

        public void Reboot() { }

        public SimpleResponse UpdateConfig(TelephoneConfigData data) { Config = data; return new SimpleResponse(); }

        public TelephoneConfigData GetConfig() { return Config; }

        public void NotifyAnnouncement(AnnouncementStatus status) { }

        public IntercomStatus StartIntercom(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds)
        {
            LastNumbers = phoneNumbers;
            LastZone = zoneId;
            return new IntercomStatus(3, new SimpleResponse(), 12);
        }

        public IntercomStatus StartMonitor(string[] phoneNumbers, int zoneId, string callerId, int announcementClass, int chime, int tone, int toneIntervalSeconds) { return null; }

        public SimpleResponse StopIntercom(int requestId) { return new SimpleResponse(); }

        public IntercomStatus GetIntercomStatus(int requestId) { return null; }

        public IntercomStatus StartDialOutLive(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId) { return null; }

        public IntercomStatus StartDialOutDelayed(string[] phoneNumbers, int[] zoneGroupIds, int[] zoneIds, string callerId, int announcementClassId) { return null; }
    }

    public static class Loopback
    {
        /// <summary>
        /// A free TCP port on 127.0.0.1.
        /// </summary>
        public static IPEndPoint FreeEndpoint()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new IPEndPoint(IPAddress.Loopback, port);
        }

        /// <summary>
        /// Hosts the stand-in at the address its contract's ServiceInfo gives for the connection
        /// type, as ServiceFactory does (Mono cannot run ServiceFactory itself: it refuses the UDP
        /// discovery endpoint that every CreateService overload adds).
        /// </summary>
        public static ServiceHost Host<TServiceType>(object standIn, IPEndPoint endpoint, ConnectionTypes connectionType)
        {
            var host = new ServiceHost(standIn);
            host.AddServiceEndpoint(ServiceLocator.GetServiceInfo<TServiceType>().BuildConnection(endpoint, connectionType));
            host.Open();
            return host;
        }
    }
}
