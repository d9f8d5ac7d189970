/*
 * Acts as the WCF client for IMSGService: each method passes its arguments unchanged to the
 * ClientBase channel and returns what the service answers, so faults and communication errors from
 * the channel reach the caller directly. The endpoint given to the constructor fixes address,
 * binding and contract, and nothing here caches results or retries.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
    public class MSGClient : ClientBase<IMSGService>, IMSGService
    {
        public MSGClient(ServiceEndpoint endpoint) : base(endpoint)
        {
        }

        public SimpleResponse UpdateConfig(MSGConfigData data)
        {
            return this.Channel.UpdateConfig(data);
        }

        public MSGConfigData GetConfig()
        {
            return this.Channel.GetConfig();
        }

        public SimpleResponse StartAnnouncement(MSGRequest request)
        {
            return this.Channel.StartAnnouncement(request);
        }

        public SimpleResponse StopAnnouncement(int announcementId)
        {
            return this.Channel.StopAnnouncement(announcementId);
        }

        public void Reset()
        {
            this.Channel.Reset();
        }

        public void Reboot()
        {
            this.Channel.Reboot();
        }

        public string Echo(string message)
        {
            return this.Channel.Echo(message);
        }
    }
}
