using System;
using System.Net;
using System.ServiceModel;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Services.Contracts.FaultLogger;
using Evvofen.ObvoRa.Services.Contracts.Lir;
using Evvofen.ObvoRa.Services.Contracts.SystemSupervision;
using Evvofen.ObvoRa.Services.Contracts.Telephone;
using Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface;
using Xunit;

namespace Evvofen.ObvoRa.Services.Helpers.Tests
{
    public class ClientFactoryTests
    {
        [Fact]
        public void LirClient_from_ClientFactory_reads_the_config_of_a_loopback_service()
        {
            // Lir1200(ip, port) builds its client this way: WebHttp at http://ip:port/lir/.
            var endpoint = Loopback.FreeEndpoint();
            var service = new LirStandIn();
            var host = Loopback.Host<ILirService>(service, endpoint, ConnectionTypes.WebHttp);
            try
            {
                var client = ClientFactory.CreateClient<LirClient, ILirService>(endpoint.Address.ToString(), endpoint.Port);

                Assert.Equal("hello", client.Echo("hello"));
                Assert.Equal(7u, client.GetConfig().DeviceId);
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void ControllerClient_starts_an_announcement_and_the_service_gets_the_request_type()
        {
            // What SMCWeb's VacsServiceTalker sends; over BasicHttp because Mono's WebHttp client
            // cannot put a data contract parameter in the request.
            var endpoint = Loopback.FreeEndpoint();
            var service = new ControllerStandIn();
            var host = Loopback.Host<IControllerService>(service, endpoint, ConnectionTypes.BasicHttp);
            try
            {
                var client = ClientFactory.CreateClient<ControllerClient, IControllerService>(endpoint, ConnectionTypes.BasicHttp, true);

                var status = client.Start(new EventAnnouncementRequest { EventId = 5 });

                Assert.Equal(5, Assert.IsType<EventAnnouncementRequest>(service.LastRequest).EventId);
                Assert.Equal(41, status.Id);
                Assert.Equal(AnnouncementTypes.Event, status.Type);
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void TelephoneClient_updates_the_config_and_starts_an_intercom()
        {
            // Tel1100's calls: the config through the generic IExternalService<T> operations, the
            // intercom with its several arguments.
            var endpoint = Loopback.FreeEndpoint();
            var service = new TelephoneStandIn();
            var host = Loopback.Host<ITelephoneService>(service, endpoint, ConnectionTypes.BasicHttp);
            try
            {
                var client = ClientFactory.CreateClient<TelephoneClient, ITelephoneService>(endpoint, ConnectionTypes.BasicHttp);

                client.UpdateConfig(new TelephoneConfigData { Description = "lobby", Location = "hall" });
                var status = client.StartIntercom(new[] { "100", "101" }, 4, "me", 1, 0, 0, 10);

                Assert.Equal("lobby", client.GetConfig().Description);
                Assert.Equal(new[] { "100", "101" }, service.LastNumbers);
                Assert.Equal(4, service.LastZone);
                Assert.Equal(12, status.AnnouncementId);
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void CreateClient_address_rules_and_refusals()
        {
            // A bare IP gets port 80; the path comes from the contract's ServiceInfo.
            var bare = ClientFactory.CreateClient<LirClient, ILirService>("127.0.0.1");
            Assert.Equal(new Uri("http://127.0.0.1:80/lir/"), bare.Endpoint.Address.Uri);

            var basic = ClientFactory.CreateClient<TelephoneClient, ITelephoneService>("127.0.0.1:8090");
            Assert.Equal(new Uri("http://127.0.0.1:8090/telephone/"), basic.Endpoint.Address.Uri);

            // "ip:" has no port field.
            Assert.Throws<ArgumentException>(() => ClientFactory.CreateClient<LirClient, ILirService>("127.0.0.1:"));
            // Transit contracts are not registered in ServiceLocator.
            Assert.Throws<ArgumentException>(() => ClientFactory.CreateClient<HeadendServiceClient, IHeadendService>("127.0.0.1", 80));
            // The fault logger takes WebHttp and BasicHttp only.
            Assert.Throws<ArgumentException>(() => ClientFactory.CreateClient<FaultLoggerClient, IFaultLoggerService>(new IPEndPoint(IPAddress.Loopback, 80), ConnectionTypes.NamedPipe));
        }

        [Fact]
        public void Every_registered_contract_builds_its_endpoints()
        {
            var endpoint = new IPEndPoint(IPAddress.Loopback, 8123);

            foreach (var service in ServiceLocator.KnownServices)
            {
                var info = ServiceLocator.GetServiceInfo(service);
                foreach (var connection in info.SupportedConnectionTypes)
                {
                    var built = info.BuildConnection(endpoint, connection);
                    Assert.Equal(service, built.Contract.ContractType);
                }
            }

            // The supervision TCP endpoint names loopback "localhost"; pipes are always local.
            var supervision = ServiceLocator.GetServiceInfo<ISystemSupervisionService>();
            Assert.Equal(new Uri("net.tcp://localhost:8123/SystemSupervision/tcp/"), supervision.BuildConnection(endpoint, ConnectionTypes.Tcp).Address.Uri);
            Assert.Equal(new Uri("net.pipe://localhost/SystemSupervision/pipe/"), supervision.BuildConnection(new IPEndPoint(IPAddress.Parse("10.1.2.3"), 8123), ConnectionTypes.NamedPipe).Address.Uri);
        }
    }

    public class ServiceFactoryTests
    {
        private class NoContract
        {
        }

        [Fact]
        public void CreateService_refuses_a_class_without_a_known_contract()
        {
            var endpoint = new IPEndPoint(IPAddress.Loopback, 8124);

            Assert.Throws<ArgumentException>(() => ServiceFactory.CreateService<NoContract>(endpoint));
            // Ignoring the only known contract leaves nothing to host.
            Assert.Throws<ArgumentException>(() => ServiceFactory.CreateService(endpoint, new LirStandIn(), typeof(ILirService)));
        }
    }
}
